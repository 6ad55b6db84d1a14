/*
 * Holds the plasma rifle's tuning: muzzle and explosion flashes, ammunition counts, fire interval,
 * shot damage, aim spread, camera shake from firing, and projectile physics. It has no clip size,
 * and Read overwrites the defaults from the stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class PlasmaRifleSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings explosionFlash;

        public int maximumAmmo = 32;
        public int startingAmmo = 8;
        public float fireInterval = 0.33f;

        public int shotDamage;
        public float randomYawRange = 0.0f;
        public float randomPitchRange = 0.0f;
        public float cameraShakeFromFiring = 0.0f;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.2f;

        /// <summary>
        /// fireInterval is declared next to the Int32 fields but is read as the third Single, after
        /// the two spread values. The stream holds two flashes, then three Int32 values, then six
        /// Single values.
        /// </summary>
        public void Read(ContentReader input)
        {
            muzzleFlash.Read(input);
            explosionFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            shotDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            fireInterval = input.ReadSingle();
            cameraShakeFromFiring = input.ReadSingle();
            projectileMass = input.ReadSingle();
            projectileBoundingSphereRadius = input.ReadSingle();
        }
    }
}
