/*
 * Runs the idle submode, which works like an attract mode. It slowly spins the shared camera
 * around the officer, eases the pitch toward the default, and shows in-game credits. As soon as
 * the input manager reports that the player is no longer idle, it switches to the RunAndGun
 * submode. Start resets the credits and flushes input, and Stop sets the camera pitch back.
 */
using Belmerio.Core;
using Belmerio.GUI.HUD;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.Gameplay
{
    public class SubmodeIdle : ISubmodeInterface, IBehaviourInterface, IDrawSpritesInterface
    {
        /// <summary>
        /// About 0.105 radians per second, which is one full circle in 60 seconds.
        /// </summary>
        public static float CAMERA_YAW_RADIANS_PER_SECOND = MathHelper.ToRadians(6f);

        /// <summary>
        /// Created in Initialize, which must run before Start, Update or DrawGUI.
        /// </summary>
        private InGameCredits _inGameCredits;

        public void Initialize(Microsoft.Xna.Framework.Game game)
        {
            _inGameCredits = new InGameCredits();
            _inGameCredits.Initialize();
        }

        public void Update(float timeElapsed)
        {
            // Revolve around officer.
            RotateCamera(timeElapsed);
            GlobalAccess.TheCamera.DriftPitchTowards(MathHelper.ToRadians(RunAndGunCamera.DEFAULT_PITCH), timeElapsed);

            _inGameCredits.Update(timeElapsed);

            CheckForLeavingIdleSubmode();
        }

        public void DrawSprites(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
        }

        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            _inGameCredits.DrawGUI(guiLightManager);
        }

        public void Start()
        {
            _inGameCredits.Reset();
            // Clears input that was buffered before this submode started.
            GlobalAccess.TheInputManager.FlushAll();
        }

        public void Stop()
        {
            // Sets pitch directly, so the next submode starts level instead of at the pitch where
            // the drift left off.
            GlobalAccess.TheCamera.GetData().Pitch = MathHelper.ToRadians(RunAndGunCamera.DEFAULT_PITCH);
        }

        private static void RotateCamera(float timeElapsed)
        {
            Belmerio.Engine.Graphics.CameraData data = GlobalAccess.TheCamera.GetData();
            // At 60 frames per second this takes about 0.00175 rad off yaw each frame. The change
            // goes straight into the shared camera data.
            data.Yaw -= CAMERA_YAW_RADIANS_PER_SECOND * timeElapsed;
        }

        private static void CheckForLeavingIdleSubmode()
        {
            // Any non-idle input leaves on the same frame that it is seen.
            if (!GlobalAccess.TheInputManager.PlayerIsIdle)
                GameplayContext.SwitchToSubmode(eSubmode.RunAndGun);
        }
    }
}
