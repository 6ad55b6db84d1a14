/*
 * Kinds of pickup: ammunition, held grenades and land mines, and six weapon types.
 */
using BEPUphysics;
using Belmerio.Core;
using Belmerio.Core.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Gameplay
{
    public enum ePickupType
    {
        Ammo,
        HeldGrenades,
        HeldLandMines,
        WeaponAssaultRifle,
        WeaponGrenadeLauncher,
        WeaponPlasmaRifle,
        WeaponRocketLauncher,
        WeaponShotgun,
        WeaponSniperRifle,
    }
}
