/*
 * Holds an entity's saved position, yaw and alive flag, which defaults to alive.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    public class EntitySaveData
    {
        public Vector3 Position;
        public float Yaw;
        public bool IsAlive = true;
    }
}
