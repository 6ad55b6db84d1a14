/*
 * Drop types. None is 0, so the default value means no drop.
 */
namespace Belmerio
{
    public enum eDropType
    {
        None,
        Ammo,
        HeldGrenades,
        HeldLandMines,
        WeaponAssaultRifle,
        WeaponGrenadeLauncher,
        WeaponPlasmaRifle,
        WeaponRocketLauncher,
        WeaponShotgun,
        WeaponSniperRifle
    }
}
