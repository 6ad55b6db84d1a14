/*
 * Holds the land mine's tuning: its explosion flash, ammunition counts, damage, aim spread and
 * camera shake from the explosion. Read overwrites the defaults from the content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class HeldLandMineSettings
    {
        public FlashSettings explosionFlash;

        public int maximumAmmo = 6;
        public int startingAmmo = 2;
        public int landMineDamage;

        public float randomYawRange;
        public float randomPitchRange;
        public float cameraShakeFromExplosion;

        /// <summary>
        /// Unlike the other held item, this has no projectile mass or radius. The stream holds one
        /// flash, then three Int32 values, then three Single values.
        /// </summary>
        public void Read(ContentReader input)
        {
            explosionFlash.Read(input);
            maximumAmmo = input.ReadInt32();
            startingAmmo = input.ReadInt32();
            landMineDamage = input.ReadInt32();
            randomYawRange = input.ReadSingle();
            randomPitchRange = input.ReadSingle();
            cameraShakeFromExplosion = input.ReadSingle();
        }
    }
}
