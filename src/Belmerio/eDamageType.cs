/*
 * Damage sources. Eleven IMC_ weapon entries come first, then the melee kinds. None comes last
 * with value 14, so it is not the default value of 0.
 */
namespace Belmerio
{
    public enum eDamageType
    {
        IMC_GrenadeLauncherRound,
        IMC_HandGrenade,
        IMC_LandMine,
        IMC_PlasmaPistolBoltAlphaPower,
        IMC_PlasmaPistolBoltBetaPower,
        IMC_PlasmaPistolBoltOmegaPower,
        IMC_PlasmaRifleBolt,
        IMC_ShotgunShrapnel,
        IMC_RocketLauncherRound,
        IMC_AssaultRifleBullet,
        IMC_SniperRifleBullet,
        Kick,
        UrchinMelee,
        EchinodMelee,
        None
    }
}
