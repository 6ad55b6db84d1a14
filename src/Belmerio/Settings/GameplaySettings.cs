/*
 * Mixes persisted gameplay options with run-time state. Fields marked ContentSerializerIgnore are
 * left out of the serialized content. Read fills only film grain, vignette, look inversion, look
 * sensitivity and music volume from the stream, and sets a few other fields to constants.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class GameplaySettings
    {
        [ContentSerializerIgnore]
        public eProductStatus ProductStatus;
        [ContentSerializerIgnore]
        public bool IsInFrontendMenu = true;
        [ContentSerializerIgnore]
        public bool IsInPauseMenu;
        [ContentSerializerIgnore]
        public bool IsInMainDevMenu;
        /// <summary>
        /// Combines three flags, but reads them from SettingsSingleton.Instance.Gameplay instead of
        /// from this object. On any other GameplaySettings instance, it therefore reports the
        /// singleton's menu state. IsInFrontendMenu starts true, so this property is true until
        /// that flag is cleared.
        /// </summary>
        [ContentSerializerIgnore]
        public bool IsInMenu { get { return SettingsSingleton.Instance.Gameplay.IsInPauseMenu || 
                                    SettingsSingleton.Instance.Gameplay.IsInMainDevMenu || 
                                    SettingsSingleton.Instance.Gameplay.IsInFrontendMenu ; } }
        [ContentSerializerIgnore]
        public bool IsPaused;
        [ContentSerializerIgnore]
        public bool PlayerIsDead;
        [ContentSerializerIgnore]
        public bool PlayerIsVisible;
        public bool ApplyFilmGrain;
        public bool ApplyVignette;
        [ContentSerializerIgnore]
        public eControllerLayout ControllerLayout;
        public bool LookInversion;
        public int LookSensitivity;
        public int MusicVolume;
        [ContentSerializerIgnore]
        public bool MusicVolumeIsBeingAdjusted;
        [ContentSerializerIgnore]
        public float CameraShakeFromSmallMelee;
        [ContentSerializerIgnore]
        public float CameraShakeFromMediumMelee;
        [ContentSerializerIgnore]
        public bool ContinuedFromSave;

        /// <summary>
        /// Reads three Booleans and then two Int32 values. PlayerIsVisible and the two melee camera
        /// shakes, 8 and 16, are set as constants on every Read rather than taken from the stream.
        /// </summary>
        public void Read(ContentReader input)
        {
            PlayerIsVisible = true;
            ApplyFilmGrain = input.ReadBoolean();
            ApplyVignette = input.ReadBoolean();
            LookInversion = input.ReadBoolean();
            LookSensitivity = input.ReadInt32();
            MusicVolume = input.ReadInt32();
            CameraShakeFromSmallMelee = 8.0f;
            CameraShakeFromMediumMelee = 16.0f;
        }
    }
}
