/*
 * Saves and loads options and game progress as XML files through an EasyStorage save device.
 * InitializeStorageDevice must run first: it creates the shared device, adds it to the game's
 * components and prompts for storage, and the other methods use the static _saveDevice it sets.
 * Each file name carries its data version, and loaded data is applied only when its Version field
 * matches the current constant. When the frame-rate profiling setting is on, most methods return
 * early and IsReady reports true.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using EasyStorage;
using Belmerio.Core;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio
{
    public class SaveLoadHelper : ISaveLoadHelperInterface
    {
        /// <summary>
        /// Each version number is written both into the saved object and into its file name, so
        /// raising one means older files are no longer found. For example, the game save is named
        /// FileNames.GameSaveFile plus "Version34".
        /// </summary>
        private const int OPTIONS_SAVE_DATA_VERSION = 2;
        private const int SAVED_GAME_DATA_VERSION = 34;

        /// <summary>
        /// Static, so it is shared by every instance. It stays null until InitializeStorageDevice
        /// runs with profiling off.
        /// </summary>
        private static IAsyncSaveDevice _saveDevice;


        public void InitializeStorageDevice(Game game)
        {
            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return;
            }

            // Tell the storage system which languages we can localize for
            EasyStorageSettings.SetSupportedLanguages(Language.English);

            // Create and attach the SharedSaveDevice. The SharedSaveDevice is able to
            // store files for all games that use this libraries. Saving a file to the
            // SharedSaveDevice makes it possible to share content between games easily.
            var saveDevice = new SharedSaveDevice();
            game.Components.Add(saveDevice);
            _saveDevice = saveDevice;

            // Both a cancelled device selector and a disconnected device receive the Force
            // response from these handlers.
            saveDevice.DeviceSelectorCanceled +=
                (sender, eventArgs) => eventArgs.Response = SaveDeviceEventResponse.Force;

            saveDevice.DeviceDisconnected +=
                (sender, eventArgs) => eventArgs.Response = SaveDeviceEventResponse.Force;

            saveDevice.PromptForDevice();

            // The handler casts the sender to SaveDevice, so _saveDevice becomes whichever device
            // raised the selection.
            saveDevice.DeviceSelected += (sender, eventArgs) => _saveDevice = (SaveDevice)sender;
        }


        public void SaveOptions()
        {
            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return;
            }
            // Options are written only when the device is ready; otherwise the call does nothing.
            if (_saveDevice.IsReady)
            {
                var optionsSaveData = CreateXMLOptionsSaveData();
                SerializeAndSaveAsync(optionsSaveData, GetOptionsFileName());
            }
        }


        public void SaveGameDataToStorageDevice(bool isAtStart)
        {
            // The in-memory save data is always updated, even in profiling or trial mode, where
            // nothing is written to storage.
            UpdateSaveGameData(isAtStart);

            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return;
            }
            if (Guide.IsTrialMode || Guide.SimulateTrialMode)
            {
                return;
            }
            
            Save();
        }

        public void UpdateSaveGameData(bool isAtStart)
        {
            GlobalAccess.TheGameSaveData.UpdateAll(isAtStart);
            // Stamping the current version here lets the written file pass the version check when
            // it is loaded.
            GlobalAccess.TheGameSaveData.Version = SAVED_GAME_DATA_VERSION;
        }

        public void SaveHighScoreToStorageDevice()
        {
            var score = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score;
            // The score is offered as a high score, and then the whole game save is written. This
            // path skips the profiling and trial checks, but Save still requires a ready device.
            GlobalAccess.TheGameSaveData.AttemptToAddHighScore(score.Points);

            Save();
        }


        public void AttemptToLoadOptions()
        {
            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return;
            }
            var xmlOptionsSaveData = (OptionsSaveData)LoadData(typeof(OptionsSaveData), GetOptionsFileName());

            if (xmlOptionsSaveData == null)
            {
                return;
            }

            // An options file with another version is ignored, and the current settings stay as
            // they are.
            if (xmlOptionsSaveData.Version == OPTIONS_SAVE_DATA_VERSION)
            {
                ApplyXMLOptionsSaveData(xmlOptionsSaveData);
            }
        }


        public void AttemptToLoadSaveGameData()
        {
            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return;
            }
            var gameSaveData = (GameSaveData)LoadData(typeof(GameSaveData), GetSaveFileName());

            // A missing, unreadable or differently versioned save leaves the current game data in
            // place and marks the product as having no saved game. A matching save replaces
            // GlobalAccess.TheGameSaveData and restores its difficulty from the stored name.
            if (gameSaveData != null && gameSaveData.Version == SAVED_GAME_DATA_VERSION)
            {
                GlobalAccess.TheGameSaveData = gameSaveData;
                GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = Enum<eDifficulty>.Parse(GlobalAccess.TheGameSaveData.Difficulty);
                SettingsSingleton.Instance.Gameplay.ProductStatus = eProductStatus.FullWithSavedGame;
            }
            else
            {
                SettingsSingleton.Instance.Gameplay.ProductStatus = eProductStatus.FullWithoutSavedGame;
            }
        }

        public bool IsReady()
        {
            if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                return true;
            }
            // Storage counts as ready only once a device exists and reports itself ready.
            return _saveDevice != null && _saveDevice.IsReady;
        }

        private OptionsSaveData CreateXMLOptionsSaveData()
        {
            var optionsSaveData = new OptionsSaveData
            {
                Version = OPTIONS_SAVE_DATA_VERSION,
                ApplyFilmGrain = SettingsSingleton.Instance.Gameplay.ApplyFilmGrain,
                ApplyVignette = SettingsSingleton.Instance.Gameplay.ApplyVignette,
                ControllerLayout = SettingsSingleton.Instance.Gameplay.ControllerLayout.ToString(),
                LookInversion = SettingsSingleton.Instance.Gameplay.LookInversion,
                LookSensitivity = SettingsSingleton.Instance.Gameplay.LookSensitivity,
                MusicVolume = SettingsSingleton.Instance.Gameplay.MusicVolume,
                Brightness = SettingsSingleton.Instance.Graphics.Brightness
            };

            return optionsSaveData;
        }


        private static void ApplyXMLOptionsSaveData(OptionsSaveData optionsSaveData)
        {
            SettingsSingleton.Instance.Gameplay.ApplyFilmGrain = optionsSaveData.ApplyFilmGrain;
            SettingsSingleton.Instance.Gameplay.ApplyVignette = optionsSaveData.ApplyVignette;
            // ControllerLayout is stored as its enum name, written with ToString in
            // CreateXMLOptionsSaveData and parsed back here.
            SettingsSingleton.Instance.Gameplay.ControllerLayout = Enum<eControllerLayout>.Parse(optionsSaveData.ControllerLayout);
            SettingsSingleton.Instance.Gameplay.LookInversion = optionsSaveData.LookInversion;
            SettingsSingleton.Instance.Gameplay.LookSensitivity = optionsSaveData.LookSensitivity;
            SettingsSingleton.Instance.Gameplay.MusicVolume = optionsSaveData.MusicVolume;
            SettingsSingleton.Instance.Graphics.Brightness = optionsSaveData.Brightness;
        }

        private static void Save()
        {
            if (_saveDevice != null && _saveDevice.IsReady)
            {
                SerializeAndSaveAsync(GlobalAccess.TheGameSaveData, GetSaveFileName());
            }
        }


        private static void SerializeAndSaveAsync(object objectToSerialize, string filename)
        {
            // Serializes by the object's runtime type, with tab indentation, into the save
            // container under the given name; the stream is disposed when writing ends.
            _saveDevice.SaveAsync(FileNames.ContainerSaveFile, filename, stream =>
            {
                var xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";

                var serializer = new XmlSerializer(objectToSerialize.GetType());
                using (stream)
                {
                    using (var streamWriter = XmlWriter.Create(stream, xmlWriterSettings))
                    {
                        serializer.Serialize(streamWriter, objectToSerialize);
                    }
                }
            });
        }


        /// <summary>
        /// Returns the deserialized object, or null when the file does not exist or reading fails.
        /// Any exception is written to debug output as a stack trace, and the player is sent back
        /// to the press-start screen.
        /// </summary>
        private static object LoadData(Type objectType, string fileName)
        {
            object result = null;
            try
            {
                if (_saveDevice.FileExists(FileNames.ContainerSaveFile, fileName))
                {
                    _saveDevice.Load(FileNames.ContainerSaveFile, fileName, stream =>
                    {
                        var serializer = new XmlSerializer(objectType);
                        using (stream)
                        {
                            using (var xmlReader = XmlReader.Create(stream))
                            {
                                result = serializer.Deserialize(xmlReader);
                            }
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception.StackTrace);
                FrontEndContext.ThrowPlayerBackToPressStartScreen();
            }

            return result;
        }

        private static string GetOptionsFileName()
        {
            // With version 2, this gives FileNames.OptionsSaveFile followed by "Version2".
            return FileNames.OptionsSaveFile + "Version" + OPTIONS_SAVE_DATA_VERSION;
        }

        private static string GetSaveFileName()
        {
            return FileNames.GameSaveFile + "Version" + SAVED_GAME_DATA_VERSION;
        }
    }
}
