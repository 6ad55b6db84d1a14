/*
 * Visual effect identifiers, grouped as burning, environment, explosion, blood, impact, tractor
 * beam and pickup effects. IVisualEffectsManager.QueueEffect takes one of these, either with event
 * arguments or with a position and velocity.
 */
namespace Belmerio
{
    public enum eVisualEffect
    {
        /// <summary>
        /// None is 0, the default value of the enum.
        /// </summary>
        None,

        BurningChemicals01,
        BurningElectronics01,
        BurningPipe01,
        BurningRubber01,
        EnvironmentDesertDust01,
        EnvironmentFetidSpores01,
        EnvironmentRain01,
        EnvironmentRain02,
        ExplosionIMC_GrenadeLauncherRound01,
        ExplosionIMC_RocketLauncherRound01,
        ExplosionIMC_HandGrenade01,
        ExplosionIMC_LandMine01,
        ExplosionIMC_PlasmaPistolBoltAlpha01,
        ExplosionIMC_PlasmaPistolBoltBeta01,
        ExplosionIMC_PlasmaPistolBoltOmega01,
        ExplosionIMC_PlasmaRifleBolt01,
        ExplosionMacropusEchinodDeath01,

        BloodHuman01,
        BloodMacropusEchinod01,
        BloodMacropusUrchin01,

        ImpactConcrete01,
        ImpactGravel01,
        ImpactMacropusEchinodAcid01,
        ImpactMetal01,
        ImpactWater01,

        TractorBeamPasteModel01,
        TractorBeamCutModel01,
        TractorBeamPasteLight01,
        TractorBeamCutLight01,

        Pickup,

        /// <summary>
        /// Must stay last: its value, 31, counts every entry above it, None included, and holds as
        /// a count only while new effects are added before it.
        /// </summary>
        TOTAL,
    }
}
