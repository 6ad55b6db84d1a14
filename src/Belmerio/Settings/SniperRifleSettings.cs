/*
 * Holds the sniper rifle's tuning: muzzle and impact flashes, ammunition and clip size, shot
 * damage, aim spread, fire interval, camera shake from firing, and projectile physics. Read
 * overwrites the defaults from the content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class SniperRifleSettings
    {
        public FlashSettings muzzleFlash;
        public FlashSettings impactFlash;

        public int maximumAmmo = 32;
        public int startingAmmo = 8;
        public int clipSize = 4;
        public int shotDamage;

        public float randomYawRange = 0.0f;
        public float randomPitchRange = 0.0f;
        public float fireInterval;
        public float cameraShakeFromFiring = 0.01f;

        public float projectileMass = 1.0f;
        public float projectileBoundingSphereRadius = 0.15f;

        public void Read(ContentReader input)
        {
            // The muzzle flash is read field by field rather than through FlashSettings.Read: two
            // Singles, then two Vector4 values, then a Single lifetime. The impact flash that
            // follows uses FlashSettings.Read.
            muzzleFlash.minimumRadius = input.ReadSingle();
            muzzleFlash.radiusRange = input.ReadSingle();
            muzzleFlash.minimumColorAndPower = input.ReadVector4();
            muzzleFlash.colorAndPowerRange = input.ReadVector4();
            muzzleFlash.lifetime = input.ReadSingle();

            impactFlash.Read(input);
            // Four Int32 values follow, then six Single values ending with projectile mass and
            // radius.
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            clipSize = input.ReadInt32();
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
