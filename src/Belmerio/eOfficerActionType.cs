/*
 * Nine officer actions, including aiming, explosives, movement, reloading and two kinds of weapon
 * swap.
 */
namespace Belmerio
{
    public enum eOfficerActionType
    {
        Aim,
        AimAndBlindFire,
        DropLandMine,
        Jump,
        Kick,
        Reload,
        SwapActiveWeaponWithWeaponOnBack,
        SwapActiveWeaponWithWeaponAtSide,
        ThrowGrenade
    }
}
