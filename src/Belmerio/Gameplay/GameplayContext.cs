/*
 * Runs gameplay by forwarding each update, draw and GUI call to the submode instance stored under
 * CurrentSubmode, alongside the HUD, pickup, projectile and menu handlers. Nearly all state is
 * static, so every GameplayContext instance shares the same submodes, managers and handlers. The
 * calls must come in order: LoadContent stores the Game, Initialize fills the submode table from
 * it, and Start then restarts or respawns the player. SwitchToSubmode stops the old submode,
 * starts the new one and posts a submode event.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Entities;
using Belmerio.GUI;
using Belmerio.GUI.HUD;
using Belmerio.GUI.MenuLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.GUI.ModelViewController;
using Belmerio.Settings;

namespace Belmerio.Gameplay
{
	public class GameplayContext : IContextInterface
	{
		/// <summary>
		/// Keyed by (int)eSubmode. InitializeSubmodes fills it with Add, which throws on a repeated
		/// key, so with this static table Initialize can succeed only once per process. Any lookup
		/// made before then throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<int, ISubmodeInterface> _submodes = new Dictionary<int, ISubmodeInterface>();
		/// <summary>
		/// Set by LoadContent and used by Initialize and InitializeSubmodes, which ignore their own
		/// game argument, so LoadContent must run first.
		/// </summary>
		private static Game _game;

		private static readonly HudManager _hudManager = new HudManager();
		private static readonly PickupManager _pickupManager = new PickupManager();

		private static GameplayMainMenuHandler _theGameplayMainMenuHandler;
		private static DevMenuHandler _theDevMenuHandler;

		private static readonly SubModeEventArgs _submodeEventArgs = new SubModeEventArgs();

		private static GC_ProjectileManager _projectileManager;

		public bool AllowOfficerInput { get { return CurrentSubmode == eSubmode.RunAndGun; } }
		public static eSubmode CurrentSubmode { get; protected set; }

		#region IContextInterface Members

		/// <summary>
		/// This stores into a static field, so constructing another context replaces the projectile
		/// manager for all of them, including the static restart and respawn paths.
		/// </summary>
		public GameplayContext(GC_ProjectileManager projectileManager)
		{
			_projectileManager = projectileManager;
		}

		public void LoadContent(Game game)
		{
			_game = game;

			using (new ProfileMarker(SOLLETRO_ProfilerManager.loadGameplayContext))
			{
				// Each menu handler is created and loaded only once, and later LoadContent calls
				// reuse it.
				if (_theGameplayMainMenuHandler == null)
				{
					_theGameplayMainMenuHandler = new GameplayMainMenuHandler();
					_theGameplayMainMenuHandler.LoadAndInitialize(game);
				}

				if (_theDevMenuHandler == null)
				{
					_theDevMenuHandler = new DevMenuHandler();
					_theDevMenuHandler.LoadAndInitialize(game);
				}
			}
		}

		public void Initialize(Game game)
		{
			AddEventHandlers();
			InitializeSubmodes();
			// CurrentSubmode is set directly rather than through SwitchToSubmode, so no submode
			// Start runs and no event is posted here.
			CurrentSubmode = eSubmode.RunAndGun;
			_hudManager.Initialize(_game);
			_pickupManager.Initialize();
		}

		public void PostLoadContent()
		{
		}

		private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();

		public void Update(float timeElapsed)
		{
			// Play time grows whenever the game is not paused, including while a menu is open.
			if (!SettingsSingleton.Instance.Gameplay.IsPaused)
				GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds += timeElapsed;

			using (new ProfileMarker(SOLLETRO_ProfilerManager.gameplay))
			{
				// Outside conversations the officer is made the camera target every frame. During
				// one, this method leaves the camera alone.
				if (CurrentSubmode != eSubmode.Conversation)
					GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.UseAsCameraTarget(GlobalAccess.TheCamera);

				// An open menu stops updates to the active submode, and the HUD update below is
				// skipped the same way.
				if (!SettingsSingleton.Instance.Gameplay.IsInMenu)
					_submodes[(int)CurrentSubmode].Update(timeElapsed);
			}

			using (new ProfileMarker(SOLLETRO_ProfilerManager.updateGUI))
			{
				// The menu handlers are updated only in run-and-gun and death and get no updates
				// in any other submode.
				if (GameplayContext.CurrentSubmode == eSubmode.RunAndGun || GameplayContext.CurrentSubmode == eSubmode.Death)
				{
					_theGameplayMainMenuHandler.Update(timeElapsed);
					_theDevMenuHandler.Update(timeElapsed);
				}
				if (!SettingsSingleton.Instance.Gameplay.IsInMenu)
				{
					_hudManager.GameplaySubmode = GameplayContext.CurrentSubmode;
					_hudManager.Update(timeElapsed);
				}
			}

			// Pickups and objectives update every frame, whether or not a menu is open or the game
			// is paused.
			_pickupManager.Update(timeElapsed);
			GlobalAccess.TheObjectiveManager.Update(timeElapsed);
		}

		public void DrawSingleSidedUberModels()
		{
			PIXHelper.BeginEvent("GameplayContext.DrawSingleSidedUberModels()");
			GlobalAccess.TheScene.DrawSingleSidedUberModels();
			DrawDebugInformation();
			PIXHelper.EndEvent();
		}

		public void QueueModelInstances()
		{
			PIXHelper.BeginEvent("GameplayContext.QueueModelInstances()");
			GlobalAccess.TheScene.QueueModelInstances();
			_projectileManager.QueueModelInstances();
			PIXHelper.EndEvent();
		}

		public void DrawModels()
		{
			PIXHelper.BeginEvent("GameplayContext.DrawModels()");
			GlobalAccess.TheScene.DrawModels();
			_pickupManager.DrawModels();
			PIXHelper.EndEvent();
		}
		
		public void QueueAdditiveLighting()
		{
			PIXHelper.BeginEvent("GameplayContext.QueueAdditiveLighting()");
			GlobalAccess.TheScene.QueueAdditiveLighting();
			PIXHelper.EndEvent();
		}

		public void QueueNegativeLighting()
		{
			PIXHelper.BeginEvent("GameplayContext.QueueNegativeLighting()");
			GlobalAccess.TheScene.QueueNegativeLighting();
			PIXHelper.EndEvent();
		}

		public void DrawParticles()
		{
			PIXHelper.BeginEvent("GameplayContext.DrawParticles()");
			GlobalAccess.TheScene.DrawParticles();
			PIXHelper.EndEvent();
		}

		public void QueueAlphaBlendedModelInstances()
		{
			PIXHelper.BeginEvent("GameplayContext.QueueAlphaBlendedModelInstances()");
			GlobalAccess.TheScene.QueueAlphaBlendedModelInstances();
			_projectileManager.QueueAlphaBlendedModelInstances();
			PIXHelper.EndEvent();
		}

		public void QueueAdditiveModelInstances()
		{
			PIXHelper.BeginEvent("GameplayContext.QueueAdditiveModelInstances()");
			GlobalAccess.TheScene.QueueAdditiveModelInstances();
			_pickupManager.QueueAdditiveModelInstances();
			_projectileManager.QueueAdditiveModelInstances();
			PIXHelper.EndEvent();
		}

		public void DrawSprites(SpriteBatch spriteBatch)
		{
			if (!SettingsSingleton.Instance.Gameplay.IsInMenu)
			{
				_submodes[(int)CurrentSubmode].DrawSprites(spriteBatch);
				_hudManager.DrawSprites(spriteBatch);
			}
		}

		public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			// World icons appear only in run-and-gun and only when HUD sprites are enabled.
			if (SettingsSingleton.Instance.Dev.DrawHUD_GUI_Sprites && AreWorldIconsVisible())
			{
				DrawWorldIcons(guiLightManager);
			}
			// At most one of these three is drawn, in priority order: pause menu, then dev menu,
			// then the submode's own GUI. The HUD after them is drawn whenever HUD sprites are on,
			// menus included.
			if (SettingsSingleton.Instance.Gameplay.IsInPauseMenu)
			{
				_theGameplayMainMenuHandler.Draw(Vector2.Zero, guiLightManager);
			}
			else if (SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
			{
				_theDevMenuHandler.Draw(Vector2.Zero, guiLightManager);
			}
			else if (SettingsSingleton.Instance.Dev.DrawHUD_GUI_Sprites)
			{
				_submodes[(int)CurrentSubmode].DrawGUI(guiLightManager);
			}
			if (SettingsSingleton.Instance.Dev.DrawHUD_GUI_Sprites)
			{
				_hudManager.DrawGUI(guiLightManager);
			}
		}

		public void Start()
		{
			GlobalAccess.TheInputManager.FlushAll();

			if (SettingsSingleton.Instance.Dev.DevMenu)
			{
				_theDevMenuHandler.Start();
			}
			_theGameplayMainMenuHandler.Start();

			// A game continued from a save goes through respawn and lands in run-and-gun. A new
			// game runs the full restart, which also resets the save beacon, saves, and opens
			// mission information.
			if (SettingsSingleton.Instance.Gameplay.ContinuedFromSave)
			{
				OnPlayerRespawn();
			}
			else
			{
				OnPlayerRestart();
			}
			System.GC.Collect();
		}

		public void Stop()
		{
			GlobalAccess.TheInputManager.FlushAll();

			if (SettingsSingleton.Instance.Dev.DevMenu)
			{
				_theDevMenuHandler.Stop();
			}
			_theGameplayMainMenuHandler.Stop();

			// This runs the current submode's Stop and leaves CurrentSubmode at run-and-gun before
			// the team is deactivated.
			SwitchToSubmode(eSubmode.RunAndGun);
			GlobalAccess.TheEntityManager.DeployedTeam.Deactivate();
		}
		#endregion

		/// <summary>
		/// The outgoing submode's Stop runs while CurrentSubmode still names it, and only then is
		/// the new one started. Passing the current submode stops and restarts it. Example: going
		/// from RunAndGun to Death calls RunAndGun's Stop, then Death's Start, then posts
		/// SwitchToDeath.
		/// </summary>
		public static void SwitchToSubmode(eSubmode submode)
		{
			GlobalAccess.TheInputManager.FlushAll();

			_submodes[(int)CurrentSubmode].Stop();
			CurrentSubmode = submode;
			_submodes[(int)CurrentSubmode].Start();

			switch (submode)
			{
				case eSubmode.Conversation:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToConversation);
					// Conversation, mission complete and mission information all fade cinematic
					// brightness in from minimum. Death, idle and run-and-gun leave brightness as
					// it is.
					GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();
					break;

				case eSubmode.Death:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToDeath);
					break;

				case eSubmode.Idle:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToIdle);
					break;

				case eSubmode.MissionComplete:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToMissionComplete);
					GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();
					break;

				case eSubmode.MissionInformation:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToMissionInformation);
					GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();
					break;

				case eSubmode.RunAndGun:
					_submodeEventArgs.Setup(eSubModeEventType.SwitchToRunAndGun);
					break;

				default:
					// Any unlisted submode value has already been started but posts no event.
					return;
			}
			SubModeEvents.Post(null, _submodeEventArgs);
		}

		public static void OnPlayerRestart()
		{
			GlobalAccess.TheEventLogger.Reset();
			GlobalAccess.TheSaveBeacon.OnPlayerRestart();
			GlobalAccess.TheEntityManager.OnPlayerRestart();
			GlobalAccess.TheObjectiveManager.OnPlayerRestart();
			GlobalAccess.TheStatisticsManager.Gameplay.OnPlayerRestart();
			_hudManager.OnPlayerRestart();
			_pickupManager.OnPlayerRestart();
			_projectileManager.OnPlayerRestart();

			GlobalAccess.TheSaveLoadHelper.SaveGameDataToStorageDevice(true);
			GC_EnvironmentManager.RestartWeatherCycle();
			GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();

			// With frame-rate profiling on, the mission information screen is skipped and the
			// current submode stays active.
			if (!SettingsSingleton.Instance.Dev.ProfileFrameRate)
				SwitchToSubmode(eSubmode.MissionInformation);
			System.GC.Collect();
		}

		/// <summary>
		/// Unlike restart, this leaves the save beacon alone and saves nothing. It fades in from
		/// maximum brightness and goes straight to run-and-gun.
		/// </summary>
		public static void OnPlayerRespawn()
		{
			GlobalAccess.TheEventLogger.Reset();
			GlobalAccess.TheEntityManager.OnPlayerRespawn();
			GlobalAccess.TheObjectiveManager.OnPlayerRespawn();
			GlobalAccess.TheStatisticsManager.Gameplay.OnPlayerRespawn();
			_hudManager.OnPlayerRespawn();
			_pickupManager.OnPlayerRespawn();
			_projectileManager.OnPlayerRespawn();

			GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMaximum();
			SwitchToSubmode(eSubmode.RunAndGun);
			System.GC.Collect();
		}

		protected void InitializeSubmodes()
		{
			_submodes.Add((int)eSubmode.Conversation, new SubmodeConversation());
			_submodes.Add((int)eSubmode.Death, new SubmodeDeath());
			_submodes.Add((int)eSubmode.Idle, new SubmodeIdle());
			_submodes.Add((int)eSubmode.MissionComplete, new SubmodeMissionComplete());
			_submodes.Add((int)eSubmode.MissionInformation, new SubmodeMissionInformation());
			_submodes.Add((int)eSubmode.RunAndGun, new SubmodeRunAndGun());

			foreach (ISubmodeInterface submodeInterface in _submodes.Values)
			{
				submodeInterface.Initialize(_game);
			}
		}

		protected bool AreWorldIconsVisible()
		{
			switch (CurrentSubmode)
			{
				case eSubmode.Conversation:
				case eSubmode.Death:
				case eSubmode.Idle:
				case eSubmode.MissionComplete:
				case eSubmode.MissionInformation:
					return false;

				case eSubmode.RunAndGun:
					return true;

				default:
					return false;
			}
		}

		protected void DrawWorldIcons(IGUI_LightManagerInterface guiLightManager)
		{
			GlobalAccess.TheScene.DrawWorldIcons(guiLightManager);
		}

		protected void AttemptToTalkWith(IBaseEntityInterface targetBaseEntity)
		{
			// The cast depends on InitializeSubmodes having registered a SubmodeConversation under
			// the Conversation key.
			SubmodeConversation conversationSubmode = (SubmodeConversation)_submodes[(int)eSubmode.Conversation];
			conversationSubmode.Participant = targetBaseEntity;
			// The participant is assigned even when null. A cut scene is loaded only if the entity
			// has a dialogue component, yet the switch to conversation happens in every case.
			if (targetBaseEntity != null)
			{
				EC_Dialogue entityComponent = (EC_Dialogue)targetBaseEntity.GetEntityComponent(typeof(EC_Dialogue));
				if (entityComponent != null)
				{
					conversationSubmode.Load(entityComponent.CutSceneFilename);
				}
			}
			SwitchToSubmode(eSubmode.Conversation);
		}

		private void AddEventHandlers()
		{
			InteractEvents.Handlers += OnInteractEvent;
		}

		private void OnInteractEvent(object sender, InteractEventArgs interactEventArgs)
		{
			// Null entities are ignored, and only TalkWith events cause an action; other event
			// types fall through the switch.
			if (interactEventArgs.Entity != null)
			{
				switch (interactEventArgs.EventType)
				{
					case eInteractEventType.TalkWith:
						AttemptToTalkWith(interactEventArgs.Entity);
						break;
				}
			}
		}

		private static void DrawDebugInformation()
		{
			// Begin and End always run as a pair, even when nothing is drawn. Debug text is
			// produced only when debug info is enabled and no menu is open.
			GarbageTracer.Begin(Garbage.Debugging);
			{
				if (SettingsSingleton.Instance.Dev.DrawDebugInfo && !SettingsSingleton.Instance.Gameplay.IsInMenu)
				{
					GlobalAccess.TheScene.DrawDebugInformation();
					GlobalAccess.TheCamera.DrawDebugInformation();

					GarbageTracer.WriteGarbageEstimate(Engine.Graphics.SOLLETRO_DebugText.RequestNewLine());
					GarbageTracer.WriteAverageInterval(Engine.Graphics.SOLLETRO_DebugText.RequestNewLine());
				}
			}
			GarbageTracer.End();
		}
	}
}
