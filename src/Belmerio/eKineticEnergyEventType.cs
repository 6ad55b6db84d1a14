/*
 * Names the kinetic-energy events: weapon hits and explosions, bounces, melee and kick impacts,
 * footsteps, energy changes and substance impacts. The values are implicit, so their order fixes
 * their numbers.
 */
namespace Belmerio
{
    public enum eKineticEnergyEventType
    {
        /// <summary>
        /// ShotgunShrapnelHit is 0 and so is the default of an unset value.
        /// </summary>
        ShotgunShrapnelHit,
        SniperRifleBulletHit,
        AssaultRifleBulletHit,

        PlasmaPistolBoltExplosionAlphaPower,
        PlasmaPistolBoltExplosionBetaPower,
        PlasmaPistolBoltExplosionOmegaPower,
        PlasmaRifleBoltHit,

        GrenadeLauncherRoundExplosion,
        RocketLauncherRoundExplosion,

        /// <summary>
        /// The grenade and mine entries come in Bounce/Explosion pairs.
        /// </summary>
        HandGrenadeBounce,
        HandGrenadeExplosion,

        LandMineBounce,
        LandMineExplosion,

        ImpactFromUrchinMelee,
        ImpactFromEchinodMelee,
        ImpactFromKickThrown,
        ImpactFromKickHit,
        EchinodDeathExplosion,

        Footstep,
        OmegaEnergyRegenerate,
        OmegaEnergyLoss,
        Pickup,
        ReturnToSender,
        ImpactSubstanceHitPlayer,
        ImpactSubstanceHitEnemy,
        ImpactSubstanceHitNarcoticSubstance,
        ImpactSubstanceHitSolid,
        ImpactSubstanceHitSolidEnd
    }
}
