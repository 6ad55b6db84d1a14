/*
 * Normal play submode. Start gives the current officer control and Stop takes it away. Each frame,
 * a living officer leads to the idle submode when the input manager reports the player as idle. A
 * dead officer instead leads to the death submode, raises the incapacitation count and posts
 * OnIncapacitation. The submode draws nothing itself.
 */
using Belmerio.Core;

namespace Belmerio.Gameplay
{
    public class SubmodeRunAndGun : ISubmodeInterface
    {
        /// <summary>
        /// One args object, reused for every OnIncapacitation post.
        /// </summary>
        private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();


        public void Initialize(Microsoft.Xna.Framework.Game game)
        {
        }


        public void Update(float timeElapsed)
        {
            if (GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.IsAlive)
            {
                CheckForSwitchingToIdleContext();
            }
            else
            {
                // The idle check runs only while the officer is alive. On death, the switch, the
                // counter increment and the cinematic post all happen in the same Update call.
                GameplayContext.SwitchToSubmode(eSubmode.Death);

                GlobalAccess.TheStatisticsManager.Gameplay.IncapacitatedCount++;

                _cinematicEventArgs.Setup(eCinematicEventType.OnIncapacitation);
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
        }

        public void DrawSprites(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {

        }

        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {

        }

        public void Start()
        {
            // The officer's controls are enabled only between Start and Stop of this submode.
            GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.ControlsAreEnabled = true;
        }


        public void Stop()
        {
            GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.ControlsAreEnabled = false;
        }

        private static void CheckForSwitchingToIdleContext()
        {
            if (GlobalAccess.TheInputManager.PlayerIsIdle)
            {
                GameplayContext.SwitchToSubmode(eSubmode.Idle);
            }
        }
    }
}
