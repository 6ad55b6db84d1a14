/*
 * Holds shotgun tuning: ammo limits, two flash blocks, spread, timing and projectile physics. Read
 * overwrites every field from a content stream, so the field defaults apply only when Read is
 * never called. The stream layout must follow Read's order exactly: the flash blocks, then five
 * ints, then seven floats.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class ShotgunSettings
    {
        /// <summary>
        /// These three defaults give four full clips at most and two at start.
        /// </summary>
        public int maximumAmmo = 48;
        public int startingAmmo = 12;
        public int clipSize = 6;
        public FlashSettings muzzleFlash;
        public FlashSettings impactFlash;
        public int shrapnelDamage;
        public int shrapnelCount;
        public float randomYawRange;
        public float randomPitchRange;
        public float randomSpeedFactor;
        public float fireInterval;
        public float cameraShakeFromFiring;
        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.2f;

        public void Read(ContentReader input)
        {
            // The flash blocks come first in the stream, ahead of all ammo counts.
            muzzleFlash.Read(input);
            impactFlash.Read(input);
            this.maximumAmmo = input.ReadInt32();
            this.startingAmmo = input.ReadInt32();
            this.clipSize = input.ReadInt32();
            this.shrapnelDamage = input.ReadInt32();
            this.shrapnelCount = input.ReadInt32();
            this.randomYawRange = input.ReadSingle();
            this.randomPitchRange = input.ReadSingle();
            this.randomSpeedFactor = input.ReadSingle();
            this.fireInterval = input.ReadSingle();
            this.cameraShakeFromFiring = input.ReadSingle();
            this.projectileMass = input.ReadSingle();
            this.projectileBoundingSphereRadius = input.ReadSingle();
        }
    }
}
