/*
 * Mission briefing submode. It shows a box listing three objectives, hides the player while the
 * box is up, and switches to run-and-gun when select is pressed after a three-second lockout.
 * Start flushes input, resets the box and arms the countdown; Update counts down and then watches
 * for a fresh select press; Stop logs a new objective and makes the player visible again.
 */
using Belmerio.Core;
using Belmerio.GUI.DisplayBoxes;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Gameplay
{
    public class SubmodeMissionInformation : ISubmodeInterface
    {
        private const float DELAY_BEFORE_ALLOWING_PLAYER_TO_EXIT = 3.0f;

        /// <summary>
        /// Source rectangles of the objective icons within a texture, each 80 by 80 pixels.
        /// </summary>
        private readonly Rectangle ICON_INFESTATION_TEXTURE_REGION = new Rectangle(416, 64, 80, 80);
        private readonly Rectangle ICON_JUDGMENT_TEXTURE_REGION = new Rectangle(496, 64, 80, 80);
        private readonly Rectangle ICON_RENDEZVOUS_TEXTURE_REGION = new Rectangle(416, 144, 80, 80);

        private readonly MissionInformationBox _missionInformationBox = new MissionInformationBox();

        private float _timeUntilCanExit;


        public void Initialize(Game game)
        {
            _missionInformationBox.Initialize(game);
            // The three objective entries are added here in this order; Start only resets the box
            // and does not add them again.
            _missionInformationBox.AddObjectiveItem(eTextTag.MissionStartDestroyInfestation, ICON_INFESTATION_TEXTURE_REGION);
            _missionInformationBox.AddObjectiveItem(eTextTag.MissionStartJudgeDeserters, ICON_JUDGMENT_TEXTURE_REGION);
            _missionInformationBox.AddObjectiveItem(eTextTag.MissionStartMeetTarkowski, ICON_RENDEZVOUS_TEXTURE_REGION);
        }


        public void Update(float timeElapsed)
        {
            // The countdown runs before the input check, so the frame in which it reaches zero
            // already accepts the press.
            MoreMathHelper.CountDownToZero(ref _timeUntilCanExit, timeElapsed);

            // WasReleasedThenPressedDown needs a new press, so a button held down from before
            // Start does not skip the screen. Input is flushed before switching submodes.
            if (_timeUntilCanExit <= 0 && GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_Select))
            {
                GlobalAccess.TheInputManager.FlushAll();
                GameplayContext.SwitchToSubmode(eSubmode.RunAndGun);
            }
            // The continue prompt appears in the same frame that input becomes accepted, 3 seconds
            // after Start.
            _missionInformationBox.ShowContinueButton = _timeUntilCanExit <= 0;
            
            _missionInformationBox.Update(timeElapsed);
        }

        public void DrawSprites(SpriteBatch spriteBatch)
        {
            _missionInformationBox.DrawSprites(spriteBatch);
        }

        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            _missionInformationBox.DrawGUI(guiLightManager);
        }

        public void Start()
        {
            GlobalAccess.TheInputManager.FlushAll();
            _missionInformationBox.Reset();
            // Re-arms the 3-second lockout every time the submode is entered.
            _timeUntilCanExit = DELAY_BEFORE_ALLOWING_PLAYER_TO_EXIT;
            SettingsSingleton.Instance.Gameplay.PlayerIsVisible = false; // Invisible player for the mission screen
        }


        public void Stop()
        {
            // Leaving the briefing logs the follow-up objective and restores the player's
            // visibility.
            GlobalAccess.TheEventLogger.LogNewObjective(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveProtectMuratov));
            SettingsSingleton.Instance.Gameplay.PlayerIsVisible = true;
        }
    }
}
