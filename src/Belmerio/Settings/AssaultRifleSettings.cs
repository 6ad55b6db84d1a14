/*
 * Holds the assault rifle's tuning: two flash descriptions, ammunition counts, damage, aim spread,
 * camera shake from firing, and projectile physics. The field initialisers are only defaults, and
 * Read overwrites every one of them from a content stream in a fixed order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class AssaultRifleSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings impactFlash;

        public int maximumAmmo = 840;
        public int startingAmmo = 210;
        public int clipSize = 8;
        public int numberOfBulletRegionsInTexture = 8;
        public int shotDamage = 9;

        public float randomYawRange = 2.0f;
        public float randomPitchRange = 2.0f;
        public float cameraShakeFromFiring = 1.0f;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.15f;

        /// <summary>
        /// Values are consumed strictly in stream order: both flashes first, then five Int32
        /// values, then five Single values. Reordering any line here shifts every later field onto
        /// the wrong bytes.
        /// </summary>
        public void Read(ContentReader input)
        {
            muzzleFlash.Read(input);
            impactFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            clipSize = input.ReadInt32();
            numberOfBulletRegionsInTexture = input.ReadInt32();
            shotDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            cameraShakeFromFiring = input.ReadSingle();
            projectileMass = input.ReadSingle();
            projectileBoundingSphereRadius = input.ReadSingle();
        }
    }
}
