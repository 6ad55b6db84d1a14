/*
 * Contract for saving and loading options, save-game data and high scores through a storage device
 * that is set up from the Game. Loading is exposed only as attempts, and IsReady reports a bool
 * state.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    public interface ISaveLoadHelperInterface
    {
        void InitializeStorageDevice(Game game);

        /// <summary>
        /// Primarily for options.
        /// </summary>
        void SaveOptions();

        /// <summary>
        /// For save games.
        /// </summary>
        void SaveGameDataToStorageDevice(bool isAtStart);

        void SaveHighScoreToStorageDevice();

        /// <summary>
        /// Takes the same isAtStart flag as SaveGameDataToStorageDevice.
        /// </summary>
        void UpdateSaveGameData(bool isAtStart);

        void AttemptToLoadOptions();
        void AttemptToLoadSaveGameData();

        bool IsReady();
    }
}
