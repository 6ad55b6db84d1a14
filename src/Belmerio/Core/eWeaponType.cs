namespace Belmerio.Core
{
    /// <summary>
    /// None is zero, so an unset value means no weapon; the other ten follow as 1 to 10.
    /// </summary>
    public enum eWeaponType
    {
        None,
        IMC_PlasmaPistol,
        IMC_PlasmaRifle,
        IMC_Shotgun,
        IMC_AssaultRifle,
        IMC_GrenadeLauncher,
        IMC_RocketLauncher,
        IMC_SniperRifle,
        IMC_HeldGrenade,
        IMC_HeldLandMine,
        IMC_ChainsawVambrace
    }
}
