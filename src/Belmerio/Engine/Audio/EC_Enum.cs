/// <summary>
/// Enumerations naming audio cues, grouped by category. AmbientSounds turns eAmbientSound members
/// into cue names with ToString, so renaming one of those members changes the cue it requests. Most
/// enums end in a Total member. Since the values are implicit, Total equals the number of members
/// above it for as long as it stays last.
/// </summary>
public enum eAmbientSound
{
    DesertAmbienceLowFrequency,
    DesertAmbienceMediumFrequency,
    DesertAmbienceHighFrequency,
    IMC_BaseAmbienceLowFrequency,
    IMC_BaseAmbienceMediumFrequency,
    IMC_BaseAmbienceHighFrequency,
    /// <summary>
    /// Total is 6 here.
    /// </summary>
    Total,
}

public enum eGUISound
{
    IntroRiseOutOfWater01,
    RespawnAtSaveBeacon,
    SwitchOfficer,
    SelectOfficer,
    ConfirmClick,
    ScrollThroughChoices,
    SelectChoice,
    ExitDialogBox,
    IdleDeveloperDisplaySwitch,
    Error01,
    JudgmentDeath,
    JudgmentLiberty,
    JudgmentPrison,
    ObjectiveComplete,
    ObjectiveFailed,
    Reconnaissance,
    TractorBeamCut,
    TractorBeamPaste,
    TractorBeamRotate,
    TractorBeamSwitchModel,
    TractorBeamSwitchCategory,
    TractorBeamMenuNavigate,
    TractorBeamAccelerate,
    TractorBeamLower,
    TractorBeamRaise,
    TractorBeamMove,
    TractorBeamWiggle,
    MissionStatisticImpact,
    MinorStatisticImpact,
    StatisticValueImpact,
    /// <summary>
    /// Total is 30, counting IntroRiseOutOfWater01 as 0 through StatisticValueImpact as 29.
    /// </summary>
    Total,
}

public enum eHealthSound
{
    HumanMalePain,
    HumanMaleDeath,
    MacropusUrchinAggro,
    MacropusUrchinPain,
    MacropusUrchinDeath,
    MacropusEchinodAggro,
    MacropusEchinodPain,
    MacropusEchinodDeath,
    /// <summary>
    /// Total is 8.
    /// </summary>
    Total,
}

/// <summary>
/// Unlike its neighbours, this enum has no Total member; its eight values run from 0 to 7.
/// </summary>
public enum eKineticSound
{
    ImpactConcrete,
    ImpactGravel,
    ImpactLiquid,
    ImpactBulletRicochet,
    ImpactFromUrchinMelee,
    ImpactFromEchinodMelee,
    ImpactFromKickThrown,
    ImpactFromKickHit,
}

/// <summary>
/// Members are grouped by weapon. Inserting a member into any group shifts the integer value of
/// every later member, including Total.
/// </summary>
public enum eWeaponSound
{
    ShotgunSwitchTo,
    ShotgunAim,
    ShotgunLower,
    ShotgunFire,
    ShotgunPump,
    ShotgunReload,
    ShotgunShrapnelImpactWater,

    SniperRifleSwitchTo,
    SniperRifleAim,
    SniperRifleLower,
    SniperRifleShot,
    SniperRifleReload,

    AssaultRifleSwitchTo,
    AssaultRifleAim,
    AssaultRifleLower,
    AssaultRifleFire,
    AssaultRifleReload,
    AssaultRifleBulletImpactWater,

    PlasmaPistolSwitchTo,
    PlasmaPistolAim,
    PlasmaPistolLower,
    PlasmaPistolFireAlphaPower,
    PlasmaPistolFireBetaPower,
    PlasmaPistolFireOmegaPower,
    PlasmaPistolBoltExplosionAlphaPower,
    PlasmaPistolBoltExplosionBetaPower,
    PlasmaPistolBoltExplosionOmegaPower,
    PlasmaPistolCharge,

    GrenadeLauncherSwitchTo,
    GrenadeLauncherAim,
    GrenadeLauncherLower,
    GrenadeLauncherFire,
    GrenadeLauncherRoundExplosion,
    GrenadeLauncherReload,

    PlasmaRifleSwitchTo,
    PlasmaRifleAim,
    PlasmaRifleLower,
    PlasmaRifleFire,
    PlasmaRifleBoltExplosion,

    RocketLauncherSwitchTo,
    RocketLauncherAim,
    RocketLauncherLower,
    RocketLauncherFire,
    RocketLauncherRoundExplosion,
    RocketLauncherReload,

    GrenadeThrow,
    GrenadeExplosion,

    HeldLandMineSwitchTo,
    HeldLandMineAim,
    HeldLandMineLower,
    HeldLandMinePlacement,
    HeldLandMineExplosion,

    /// <summary>
    /// Total is 52: seven shotgun, five sniper rifle, six assault rifle, ten plasma pistol, six
    /// grenade launcher, five plasma rifle, six rocket launcher, two grenade and five land mine
    /// members.
    /// </summary>
    Total,
}

namespace Belmerio.Engine.Audio
{
    public enum eEnvironmentSound
    {
        Rain01,
        DesertDust01,
        EcologyLongLoop01,
        OceanLongLoop01,
        /// <summary>
        /// Total is 4. This enum sits inside the namespace, while the others above are global.
        /// </summary>
        Total,
    }
}
