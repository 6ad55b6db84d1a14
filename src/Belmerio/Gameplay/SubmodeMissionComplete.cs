/*
 * Runs the mission-complete submode. Start records the camera yaw, beams the officer to a fixed
 * scene position with fixed camera and officer yaws, posts a start cinematic event and hides the
 * player. Update orbits the camera and leaves for the front end on the select input. Stop posts
 * the stop event, shows the player, saves the high score and raises the difficulty one step; it
 * reads the yaw Start recorded, so Start must come first.
 */
using Belmerio.Core;
using Belmerio.GUI.ModelViewController;
using Belmerio.Settings;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Gameplay
{
	public class SubmodeMissionComplete : ISubmodeInterface
	{
		/// <summary>
		/// At 6 degrees per second, one full orbit takes 360 / 6 = 60 seconds of elapsed time.
		/// </summary>
		public static float CAMERA_YAW_RADIANS_PER_SECOND = MathHelper.ToRadians(6.0f);
		private static float PITCH = MathHelper.ToRadians(17.0f);

		private readonly Vector3 MISSION_COMPLETE_POSITION = new Vector3(540.0f, 5.0f, 389.0f);
		private readonly float MISSION_COMPLETE_CAMERA_YAW = MathHelper.ToRadians(0.0f);
		private readonly float MISSION_COMPLETE_OFFICER_YAW = MathHelper.ToRadians(180.0f);

		/// <summary>
		/// Camera yaw recorded by Start and assigned back by Stop.
		/// </summary>
		private float _yawBeforeMissionComplete;

		private ViewMissionCompletePage _missionCompletePage;

		private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();

		#region ISubmodeInterface Members

		public void Initialize(Game game)
		{
			_missionCompletePage = new ViewMissionCompletePage();
			_missionCompletePage.Initialize(game);
		}

		public void Update(float timeElapsed)
		{
			if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_Select))
			{
				GlobalAccess.TheInputManager.FlushAll();
				// Back leaves gameplay for the front end, and input is flushed so the
				// press does not reach the next context.
				Context.Current = eContext.FRONT_END;
			}

			// The orbit and page update still run on the frame that switches context.
			RotateAroundOfficer(timeElapsed);

			_missionCompletePage.Update(timeElapsed);
		}

		public void DrawSprites(SpriteBatch spriteBatch)
		{
		}

		public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			_missionCompletePage.DrawGUI(guiLightManager);
		}

		public void Start()
		{
			_yawBeforeMissionComplete = GlobalAccess.TheCamera.GetData().Yaw;
			GlobalAccess.TheInputManager.FlushAll();
			_missionCompletePage.Setup();
			TeleportOfficerToMissionCompleteScene();
			_cinematicEventArgs.Setup(eCinematicEventType.StartMissionComplete, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position);
			CinematicEvents.Post(this, _cinematicEventArgs);
			SettingsSingleton.Instance.Gameplay.PlayerIsVisible = false;
		}

		public void Stop()
		{
			CameraData cameraData = GlobalAccess.TheCamera.GetData();
			cameraData.Yaw = _yawBeforeMissionComplete;
			_cinematicEventArgs.Setup(eCinematicEventType.StopMissionComplete, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position);
			CinematicEvents.Post(this, _cinematicEventArgs);

			SettingsSingleton.Instance.Gameplay.PlayerIsVisible = true;
			GlobalAccess.TheSaveLoadHelper.SaveHighScoreToStorageDevice();

			// Each completion unlocks the next tier: Easy becomes Normal, Normal becomes Hardcore,
			// and Hardcore becomes Commissar. Commissar and any other value are left unchanged.
			switch (GlobalAccess.TheStatisticsManager.Gameplay.Difficulty)
			{
				case eDifficulty.Easy:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Normal;
					break;

				case eDifficulty.Normal:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Hardcore;
					break;

				case eDifficulty.Hardcore:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Commissar;
					break;
			}
		}
		#endregion

		private void TeleportOfficerToMissionCompleteScene()
		{
			IOfficerInterface officerInterface = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
			officerInterface.BeamDownFromAbove(MISSION_COMPLETE_POSITION);

			CameraData cameraData = GlobalAccess.TheCamera.GetData();
			cameraData.Yaw = MISSION_COMPLETE_CAMERA_YAW;
			officerInterface.CameraYaw = MISSION_COMPLETE_CAMERA_YAW;
			officerInterface.Yaw = MISSION_COMPLETE_OFFICER_YAW;

			// Any camera position offset carried over from gameplay is set to zero.
			cameraData.PositionOffset = Vector3.Zero;
		}

		private static void RotateAroundOfficer(float timeElapsed)
		{
			CameraData cameraData = GlobalAccess.TheCamera.GetData();
			// Yaw drops by rate times elapsed time, and pitch is forced to 17 degrees every frame.
			// Example: 0.5 seconds elapsed lowers yaw by 3 degrees, about 0.052 radians.
			cameraData.Yaw -= CAMERA_YAW_RADIANS_PER_SECOND * timeElapsed;
			cameraData.Pitch = PITCH;
		}
	}
}
