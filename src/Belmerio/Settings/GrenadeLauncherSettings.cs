/*
 * Holds the grenade launcher's tuning: muzzle and explosion flashes, ammunition and clip size,
 * grenade damage, aim spread, fire interval, camera shake from firing and from the explosion, and
 * projectile physics. The initialisers are defaults that Read overwrites from the content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class GrenadeLauncherSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings explosionFlash;

        public int maximumAmmo = 48;
        public int startingAmmo = 12;
        public int clipSize = 4;
        public int grenadeDamage;

        public float randomYawRange;
        public float randomPitchRange;
        public float fireInterval;
        public float cameraShakeFromFiring;
        public float cameraShakeFromExplosion = 0.06f;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.2f;

        /// <summary>
        /// Reads the muzzle flash, then the explosion flash, then four Int32 values (maximum ammo,
        /// starting ammo, clip size, damage), then seven Single values ending with projectile mass
        /// and radius. The stream must follow this exact order.
        /// </summary>
        public void Read(ContentReader input)
        {
            muzzleFlash.Read(input);
            explosionFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            clipSize = input.ReadInt32();
            grenadeDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            fireInterval = input.ReadSingle();
            cameraShakeFromFiring = input.ReadSingle();
            cameraShakeFromExplosion = input.ReadSingle();
            projectileMass = input.ReadSingle();
            projectileBoundingSphereRadius = input.ReadSingle();
        }

    }
}
