/*
 * Holds plasma pistol tuning with a charge range and three projectile tiers, alpha, beta and
 * omega. Each tier has its own explosion flash, firing camera shake, mass and bounding radius. The
 * default masses (1, 2, 3) and radii (0.15, 0.2, 0.25) grow from alpha to omega until Read
 * replaces them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class PlasmaPistolSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings explosionAlphaFlash;
        public FlashSettings explosionBetaFlash;
        public FlashSettings explosionOmegaFlash;

        /// <summary>
        /// The charge bounds default to 4 and 40. fullChargeDamage has no initialiser, so it is
        /// zero until it is read.
        /// </summary>
        public int minimumCharge = 4;
        public int maximumCharge = 40;
        public int fullChargeDamage;

        public float randomYawRange = 0.0f;
        public float randomPitchRange = 0.0f;
        public float fireInterval;
        public float cameraShakeFromFiringAlpha = 0.0f;
        public float cameraShakeFromFiringBeta;
        public float cameraShakeFromFiringOmega;

        public float projectileAlphaMass = 1.0f;
        public float projectileAlphaBoundingSphereRadius = 0.15f;

        public float projectileBetaMass = 2.0f;
        public float projectileBetaBoundingSphereRadius = 0.2f;

        public float projectileOmegaMass = 3.0f;
        public float projectileOmegaBoundingSphereRadius = 0.25f;

        /// <summary>
        /// Read order: the muzzle flash, then the alpha, beta and omega explosion flashes, then
        /// three Int32 values, then three Singles for spread and fire interval, then the three
        /// firing shakes, then mass and radius for each tier in turn.
        /// </summary>
        public void Read(ContentReader input)
        {
            muzzleFlash.Read(input);
            explosionAlphaFlash.Read(input);
            explosionBetaFlash.Read(input);
            explosionOmegaFlash.Read(input);

            minimumCharge = input.ReadInt32();
            maximumCharge = input.ReadInt32();
            fullChargeDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            fireInterval = input.ReadSingle();

            cameraShakeFromFiringAlpha = input.ReadSingle();
            cameraShakeFromFiringBeta = input.ReadSingle();
            cameraShakeFromFiringOmega = input.ReadSingle();

            projectileAlphaMass = input.ReadSingle();
            projectileAlphaBoundingSphereRadius = input.ReadSingle();

            projectileBetaMass = input.ReadSingle();
            projectileBetaBoundingSphereRadius = input.ReadSingle();
  
            projectileOmegaMass = input.ReadSingle();
            projectileOmegaBoundingSphereRadius = input.ReadSingle();
        }
    }
}
