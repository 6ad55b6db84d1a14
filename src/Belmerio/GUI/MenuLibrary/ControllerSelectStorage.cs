/*
 * Waits for a gamepad to press Start or A, records that player index globally, and starts
 * storage-device setup. Once the save/load helper reports ready, it loads options and saved game
 * data. Update must be called each frame, and loading runs at most once until Reset. IsComplete
 * turns true only after a controller is chosen and loading has run.
 */
using Core;
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Belmerio.GUI.MenuLibrary
{
    /// <summary>
    /// Gets the storage device and whetever useful data is stored on it.
    /// </summary>
    public class ControllerSelectStorage
    {
        #region Members
        bool _haveFinishedAttemptingToLoadData;
        #endregion

        #region Properties
        public bool HaveChosenController { get; set; }
        #endregion

        public void Update(Game game, float timeElapsed)
        {
            if (!HaveChosenController)
            {
                CheckForActiveController();

                if (HaveChosenController && !_haveFinishedAttemptingToLoadData)
                {
                    GlobalAccess.TheSaveLoadHelper.InitializeStorageDevice(game);
                }
            }

            if (GlobalAccess.TheSaveLoadHelper.IsReady() && !_haveFinishedAttemptingToLoadData)
            {
                _haveFinishedAttemptingToLoadData = true;

                GlobalAccess.TheSaveLoadHelper.AttemptToLoadOptions();
                GlobalAccess.TheSaveLoadHelper.AttemptToLoadSaveGameData();
            }
        }

        public bool IsComplete()
        {
            return _haveFinishedAttemptingToLoadData && HaveChosenController;
        }

        public void Reset()
        {
            _haveFinishedAttemptingToLoadData = false;
            HaveChosenController = false;
        }

        void CheckForActiveController()
        {
            // Pads are checked from One to Four and the first with Start or A held wins, so a
            // lower index takes priority when several press in the same frame.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                var gamePadState = GamePad.GetState(playerIndex);

                if (gamePadState.Buttons.Start == ButtonState.Pressed || GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
                {
                    GlobalAccess.ThePlayerIndex = playerIndex;
                    HaveChosenController = true;
                    break;
                }
                
            }
        }
    }
}
