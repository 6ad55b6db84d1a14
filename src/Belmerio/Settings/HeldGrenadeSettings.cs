/*
 * Holds the thrown grenade's tuning: its explosion flash, ammunition counts, damage, aim spread,
 * camera shake from the explosion, and projectile physics. Read overwrites the defaults from the
 * content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class HeldGrenadeSettings
    {
        public FlashSettings explosionFlash;

        public int maximumAmmo = 4;
        public int startingAmmo = 2;
        public int grenadeDamage;

        public float randomYawRange;
        public float randomPitchRange;
        public float cameraShakeFromExplosion;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.1f;

        /// <summary>
        /// There is no muzzle flash, clip size or fire interval here. The stream holds one flash,
        /// then three Int32 values, then five Single values, in this order.
        /// </summary>
        public void Read(ContentReader input)
        {
            explosionFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            grenadeDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            cameraShakeFromExplosion = input.ReadSingle();
            projectileMass = input.ReadSingle();
            projectileBoundingSphereRadius = input.ReadSingle();
        }
    }
}
