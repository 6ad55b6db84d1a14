using System.Xml.Serialization;

namespace Belmerio.Core
{
    /// <summary>
    /// A custom class for storing a mob in a save file.
    /// </summary>
    public class MobSaveData
    {
        /// <summary>
        /// A new mob counts as alive and has an empty, non-null member list.
        /// </summary>
        public bool WasAliveWhenSaveBeaconPlaced = true;
        public SerializableList<EntitySaveData> Members = new SerializableList<EntitySaveData>();

        public MobSaveData()
        {
            // This method left intentionally blank.
        }
    }
}
