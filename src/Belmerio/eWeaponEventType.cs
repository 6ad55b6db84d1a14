/*
 * Weapon events grouped per weapon. Each group opens with its SwapTo entry, usually followed by
 * aim, lower and the weapon's own fire, reload or other actions. Values are implicit and
 * sequential, so inserting an entry renumbers every later one. The list holds 51 entries, numbered
 * 0 to 50.
 */
namespace Belmerio
{
    public enum eWeaponEventType
    {
        // Shotgun

        ShotgunSwapTo,
        ShotgunAim,
        ShotgunLower,
        ShotgunFire,
        /// <summary>
        /// Pump sits between Fire and Reload, so the shotgun group has six entries, values 0 to 5.
        /// </summary>
        ShotgunPump,
        ShotgunReload,

        // Sniper rifle

        SniperRifleSwapTo,
        SniperRifleAim,
        SniperRifleLower,
        SniperRifleFire,
        SniperRifleReload,

        // Assault rifle

        AssaultRifleSwapTo,
        AssaultRifleAim,
        AssaultRifleLower,
        AssaultRifleFire,
        AssaultRifleReload,

        // Plasma pistol

        PlasmaPistolSwapTo,
        PlasmaPistolAim,
        PlasmaPistolLower,
        /// <summary>
        /// The Alpha, Beta and Omega fire entries take values 19 to 21, and the charge event takes
        /// 22.
        /// </summary>
        PlasmaPistolFireAlphaPower,
        PlasmaPistolFireBetaPower,
        PlasmaPistolFireOmegaPower,
        PlasmaPistolCharge,

        // Plasma rifle

        PlasmaRifleSwapTo,
        PlasmaRifleAim,
        PlasmaRifleLower,
        PlasmaRifleFire,

        // Rocket launcher

        RocketLauncherSwapTo,
        RocketLauncherAim,
        RocketLauncherLower,
        RocketLauncherFire,
        RocketLauncherReload,

        // Grenade launcher

        GrenadeLauncherSwapTo,
        GrenadeLauncherAim,
        GrenadeLauncherLower,
        GrenadeLauncherFire,
        GrenadeLauncherReload,

        // Held grenade

        HandGrenadeSwapTo,
        /// <summary>
        /// The hand grenade group has only swap and throw, values 37 and 38, with no aim or lower
        /// entries.
        /// </summary>
        HandGrenadeThrow,

        // Land mine

        LandMineSwapTo,
        LandMineAim,
        LandMineLower,
        /// <summary>
        /// Drop ends the land mine group at 42; the land mine has no reload entry.
        /// </summary>
        LandMineDrop,

        // Chainsaw vambrace

        ChainsawVambraceSwapTo,
        ChainsawVambraceAim,
        ChainsawVambraceLower,
        ChainsawVambraceMelee,

        /// <summary>
        /// These four follow the chainsaw group, under no heading of their own, with values 47 to
        /// 50. They use SwitchFrom where every group above uses SwapTo.
        /// </summary>
        HeldGrenadeSwitchFrom,
        HeldGrenadeAim,
        HeldGrenadeLower,
        HeldLandMineSwitchFrom,
    }
}
