/*
 * Holds the rocket launcher's tuning: muzzle and explosion flashes, ammunition and clip size,
 * rocket damage, aim spread, fire interval, camera shake from firing and from the explosion, and
 * projectile physics. Read overwrites the defaults from the content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class RocketLauncherSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings explosionFlash;

        public int maximumAmmo = 48;
        public int startingAmmo = 12;
        public int clipSize = 4;
        public int rocketDamage;

        public float randomYawRange;
        public float randomPitchRange;
        public float fireInterval;
        public float cameraShakeFromFiring = 0.06f;
        public float cameraShakeFromExplosion = 0.06f;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.2f;

        /// <summary>
        /// Reads two flashes, then four Int32 values (maximum ammo, starting ammo, clip size,
        /// damage), then seven Single values ending with projectile mass and radius, in exactly
        /// this order.
        /// </summary>
        public void Read(ContentReader input)
        {
            muzzleFlash.Read(input);
            explosionFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            clipSize = input.ReadInt32();
            rocketDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            fireInterval =input.ReadSingle();
            cameraShakeFromFiring = input.ReadSingle();
            cameraShakeFromExplosion = input.ReadSingle();
            projectileMass = input.ReadSingle();
            projectileBoundingSphereRadius = input.ReadSingle();
        }
    }
}
