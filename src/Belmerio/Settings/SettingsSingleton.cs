/*
 * Provides one process-wide settings object, created lazily and shared through Instance, that owns
 * every settings section. Load fills it from content: the GameSettings asset is read by
 * SettingsReader straight into this instance, then the entity, weapon and pickup settings are
 * loaded as separate assets and replace the private fields. The public fields are the serialized
 * sections, the properties and static members are excluded from serialization, and dev is not
 * loaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Settings
{
    public sealed class SettingsSingleton
    {
        [ContentSerializerIgnore]
        private static volatile SettingsSingleton _instance;
        [ContentSerializerIgnore]
        private static readonly object _syncRoot = new Object();

        /// <summary>
        /// These three are replaced wholesale by Load. A reference taken through Entity, Weapon or
        /// Pickups before Load therefore still points at the default objects.
        /// </summary>
        private EntitySettings entity = new EntitySettings();
        private WeaponSettings weaponSettings = new WeaponSettings();
        private PickupSettings pickupSettings = new PickupSettings();

        /// <summary>
        /// These sections are filled in place by SettingsReader, so references to them stay valid
        /// across a load.
        /// </summary>
        public RunAndGunCameraSettings runAndGunCamera = new RunAndGunCameraSettings();
        public EditorCameraSettings editorCamera = new EditorCameraSettings();
        public ConversationCameraSettings conversationCamera = new ConversationCameraSettings();
        public GraphicsSettings graphics = new GraphicsSettings();
        public HUDSettings hud = new HUDSettings();
        public GameplaySettings gameplay = new GameplaySettings();
        public EditorSettings editor = new EditorSettings();
        public FrontEndSettings frontend = new FrontEndSettings();
        [ContentSerializerIgnore]
        public DevSettings dev = new DevSettings();

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain an object.
        /// SettingsReader returns Instance rather than constructing a new one.
        /// </summary>
        private SettingsSingleton()
        {
        }

        [ContentSerializerIgnore]
        public static SettingsSingleton Instance
        {
            get
            {
                // Double-checked locking. The unlocked test skips the lock once the instance
                // exists. The second test, under the lock, stops two threads that both saw null
                // from creating two instances. volatile makes the published reference visible to
                // other threads.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new SettingsSingleton();
                    }
                }

                return _instance;
            }
        }

        [ContentSerializerIgnore]
        public RunAndGunCameraSettings RunAndGunCamera { get { return runAndGunCamera; } }
        [ContentSerializerIgnore]
        public EditorCameraSettings EditorCamera { get { return editorCamera; } }
        [ContentSerializerIgnore]
        public ConversationCameraSettings ConversationCamera { get { return conversationCamera; } }
        [ContentSerializerIgnore]
        public GraphicsSettings Graphics { get { return graphics; } }
        [ContentSerializerIgnore]
        public HUDSettings Hud { get { return hud; } }
        [ContentSerializerIgnore]
        public GameplaySettings Gameplay { get { return gameplay; } }
        [ContentSerializerIgnore]
        public EditorSettings Editor { get { return editor; } }
        [ContentSerializerIgnore]
        public FrontEndSettings FrontEnd { get { return frontend; } }
        [ContentSerializerIgnore]
        public DevSettings Dev { get { return dev; } }
        [ContentSerializerIgnore]
        public EntitySettings Entity { get { return entity; } }
        [ContentSerializerIgnore]
        public WeaponSettings Weapon { get { return weaponSettings; } }
        [ContentSerializerIgnore]
        public PickupSettings Pickups { get { return pickupSettings; } }


        public void Load()
        {
            using (ProfileMarker marker = new ProfileMarker(SOLLETRO_ProfilerManager.loadSettings))
            {
                // The returned object is the singleton itself, so the result is not stored.
                // SettingsReader fills this instance while it reads.
                GlobalAccess.TheStewContentManager.Load<SettingsSingleton>(RelativePaths.MetadataSettingsDirectory + "GameSettings");

                entity = GlobalAccess.TheStewContentManager.Load<EntitySettings>(RelativePaths.MetadataSettingsDirectory + "EntitySettings");
                weaponSettings = GlobalAccess.TheStewContentManager.Load<WeaponSettings>(RelativePaths.MetadataSettingsDirectory + "WeaponSettings");
                pickupSettings = GlobalAccess.TheStewContentManager.Load<PickupSettings>(RelativePaths.MetadataSettingsDirectory + "PickupSettings");
            }
        }

        public static void Save(StorageDevice storageDevice)
        {
        }


    }
}
