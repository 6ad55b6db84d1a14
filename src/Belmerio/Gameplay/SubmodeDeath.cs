/*
 * Runs the player-death screen. Start marks the player dead, clears pending input and eases the
 * camera pitch from wherever it is toward a steep downward angle, while the yaw drifts slowly
 * unless the player steers it. Each Update orbits the camera and advances the death page. Once the
 * page's respawn timer reaches zero, Update accepts a respawn press that hands control back to the
 * RunAndGun submode. Stop clears the dead flag and snaps the pitch back to the run-and-gun
 * default.
 */
namespace Belmerio.Gameplay
{
    using Belmerio.Core;
    using Belmerio.GUI.ModelViewController;
    using Belmerio.Settings;
    using Belmerio.Engine.Graphics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// Handles death state communication with the player.
    /// 
    /// The current model is SUPER simple, since this data will not be required in the future.
    /// 
    /// Made an instance because this code is NOT extensible. It's intended purpose is clear functionality so that we can get to Pax.
    /// Once we've switched to running on console, this code will go away.
    /// </summary>
    public class SubmodeDeath : ISubmodeInterface, IBehaviourInterface, IDrawSpritesInterface
    {
        /// <summary>
        /// We damp the pitch so it doesn't jump around wildly when cutscenes change or we enter this death submode.
        /// </summary>
        private readonly FloatCriticalDamper _pitchDamper = new FloatCriticalDamper(PITCH, 0.25f);
        
        /// <summary>
        /// The view for this submode.
        /// </summary>
        private ViewDeathPage _deathPage;

        /// <summary>
        /// The camera should gently orient around the corpse.
        /// </summary>
        public const float CAMERA_YAW_DEGREES_PER_SECOND = 6f;

        /// <summary>
        /// The pitch is specific and steeper than what's used in the main game submodes.
        /// </summary>
        private readonly static float PITCH = MathHelper.ToRadians(-80f);

        /// <summary>
        /// The orbit damping pitch.  This should not occur in the final game.
        /// </summary>
        public const float CAMERA_PITCH_DEGREES_PER_SECOND = 9f;

        /// <summary>
        /// Initializes all non-graphics resources.
        /// </summary>
        public void Initialize(Microsoft.Xna.Framework.Game game)
        {
            // The page is only created here, so Initialize must come before Start, Update or
            // DrawGUI.
            _deathPage = new ViewDeathPage();
            _deathPage.Initialize(game);
        }

        /// <summary>
        /// Updates submode logic.  Does not draw anything.  Time passed in is in seconds.
        /// </summary>
        public void Update(float timeElapsed)
        {
            FloatAroundCorpse(timeElapsed);
            _deathPage.Update(timeElapsed);
            
            // Respawn input is ignored until the page's timer has run down to zero or below.
            if(_deathPage.RespawnTimer <= 0f)
            {
                CheckForRespawn();
            }
        }

        /// <summary>
        /// Drawing all needed sprites.
        /// </summary>
        public void DrawSprites(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Drawing all needed GUI.
        /// </summary>
        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            _deathPage.DrawGUI(guiLightManager);
        }

        /// <summary>
        /// Called once when the submode became the active submode.
        /// </summary>
        public void Start()
        {
            SettingsSingleton.Instance.Gameplay.PlayerIsDead = true;
            // Clears input so presses from before death are dropped before the respawn check can
            // see them.
            GlobalAccess.TheInputManager.FlushAll();
            _deathPage.Setup();

            // The damper starts from the camera's current pitch, so the view eases toward PITCH
            // instead of jumping to -80 degrees.
            _pitchDamper.CurrentValue = GlobalAccess.TheCamera.GetData().Pitch;
        }

        /// <summary>
        /// Called once when the submode is being done.
        /// </summary>
        public void Stop()
        {
            SettingsSingleton.Instance.Gameplay.PlayerIsDead = false;
            // The default pitch is applied at once with no damping; the damper's value is left for
            // the next Start to overwrite.
            GlobalAccess.TheCamera.GetData().Pitch = RunAndGunCamera.DEFAULT_PITCH;
        }

        /// <summary>
        /// The camera gently orients around the corpse here.  This is a bit of a special case, as it is entirely tied to a 
        /// single corpse. 
        /// </summary>
        private void FloatAroundCorpse(float timeElapsed)
        {
            // The yaw drifts only while the aiming stick's X reads exactly zero. At 6 degrees per
            // second that is a full turn every 60 seconds.
            if(GlobalAccess.TheInputManager.AimingThumbStick.X == 0f)
            {
                GlobalAccess.TheCamera.GetData().Yaw -= MathHelper.ToRadians(CAMERA_YAW_DEGREES_PER_SECOND) * timeElapsed;
            }

            _pitchDamper.Update(timeElapsed);
            // Written every frame, so the damped value overrides any other pitch change while this
            // submode runs.
            GlobalAccess.TheCamera.GetData().Pitch = _pitchDamper.CurrentValue;
        }

        /// <summary>
        /// Checks for a respawn at the last save point.
        /// </summary>
        private static void CheckForRespawn()
        {
            // A respawn needs a full press and release of the respawn input, not just a held
            // button.
            if (GlobalAccess.TheInputManager.WasPressedDownThenReleased(eInput.DeathRespawnPlayer))
            {
                // The order is: entity respawn first, then the submode switch, then the gameplay
                // context is told.
                GlobalAccess.TheEntityManager.OnPlayerRespawn();
                GameplayContext.SwitchToSubmode(eSubmode.RunAndGun);
                GameplayContext.OnPlayerRespawn();
            }
        }
    }
}
