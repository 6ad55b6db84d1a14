/*
 * Tracks one run's difficulty, elapsed time, incapacitation count, best multiplier, kill totals
 * and per-weapon kill counts. The constructor seeds a WeaponData entry for each of nine weapon
 * types, so later lookups by those keys succeed. OnPlayerRestart zeroes the counters,
 * OnPlayerRespawn reloads them from the global save data, LogKill increments them as damage types
 * are reported, and GetPreferredWeapon reports the weapon with the most kills as a text tag.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;


namespace Belmerio.Core
{
    /// <summary>
    /// GameplayStatistics never reads or writes TotalAmmo; only Kills is reset, restored and
    /// incremented here.
    /// </summary>
    public class WeaponData
    {
        public int Kills;
        public int TotalAmmo;
    }

    public class GameplayStatistics
    {
        public eDifficulty Difficulty = eDifficulty.Normal;

        public float TimeTakenInSeconds;
        public int IncapacitatedCount;
        public int HighestMultiplier;
        public int TotalKills;
        public int Judgments;
        public SerializableDictionary<eWeaponType, WeaponData> Weapons = new SerializableDictionary<eWeaponType, WeaponData>();


        public GameplayStatistics()
        {
            Weapons.Add(eWeaponType.IMC_AssaultRifle, new WeaponData());
            Weapons.Add(eWeaponType.IMC_GrenadeLauncher, new WeaponData());
            Weapons.Add(eWeaponType.IMC_HeldGrenade, new WeaponData());
            Weapons.Add(eWeaponType.IMC_HeldLandMine, new WeaponData());
            Weapons.Add(eWeaponType.IMC_PlasmaPistol, new WeaponData());
            Weapons.Add(eWeaponType.IMC_PlasmaRifle, new WeaponData());
            Weapons.Add(eWeaponType.IMC_RocketLauncher, new WeaponData());
            Weapons.Add(eWeaponType.IMC_Shotgun, new WeaponData());
            Weapons.Add(eWeaponType.IMC_SniperRifle, new WeaponData());
        }

        /// <summary>
        /// Difficulty and each weapon's TotalAmmo are kept; only the counters and kill counts are
        /// cleared.
        /// </summary>
        public void OnPlayerRestart()
        {
            TimeTakenInSeconds = 0;
            IncapacitatedCount = 0;
            HighestMultiplier = 0;
            TotalKills = 0;
            Judgments = 0;

            foreach (var weaponData in Weapons.Values)
            {
                weaponData.Kills = 0;
            }
        }

        /// <summary>
        /// Time and incapacitation count can only grow here: a saved value replaces the current one
        /// only when it is larger, so a current 120 s against a saved 90 s keeps 120. The
        /// multiplier, kill total and judgments are overwritten unconditionally.
        /// </summary>
        public void OnPlayerRespawn()
        {
            Difficulty = Enum<eDifficulty>.Parse(GlobalAccess.TheGameSaveData.Difficulty);

            if (GlobalAccess.TheGameSaveData.TimeTakenInSeconds > TimeTakenInSeconds)
            {
                TimeTakenInSeconds = GlobalAccess.TheGameSaveData.TimeTakenInSeconds;
            }
            if (GlobalAccess.TheGameSaveData.IncapacitatedCount > IncapacitatedCount)
            {
                IncapacitatedCount = GlobalAccess.TheGameSaveData.IncapacitatedCount;
            }
            HighestMultiplier = GlobalAccess.TheGameSaveData.HighestMultiplier;
            TotalKills = GlobalAccess.TheGameSaveData.TotalKills;
            Judgments = GlobalAccess.TheGameSaveData.Judgments;

            foreach (var pair in Weapons)
            {
                // Assumes the save data holds an entry for every weapon key present in Weapons.
                pair.Value.Kills = GlobalAccess.TheGameSaveData.Weapons[pair.Key].Kills;
            }
        }

        public eTextTag GetPreferredWeapon()
        {
            // Sorts by descending kills; when several weapons tie, the winner depends on the
            // dictionary's enumeration order.
            var sortedWeapons =
                    from weaponPair in Weapons
                    orderby weaponPair.Value.Kills descending
                    select weaponPair;

            var weaponType = sortedWeapons.First().Key;
            var weapon = eTextTag.WeaponAssaultRifle;
            // IMC_HeldLandMine has no case, so when land mines lead the count the assault-rifle
            // tag set above is returned.
            switch (weaponType)
            {
                case eWeaponType.IMC_AssaultRifle:
                    weapon = eTextTag.WeaponAssaultRifle;
                    break;
                case eWeaponType.IMC_HeldGrenade:
                    weapon = eTextTag.WeaponHeldGrenade;
                    break;
                case eWeaponType.IMC_GrenadeLauncher:
                    weapon = eTextTag.WeaponGrenadeLauncher;
                    break;
                case eWeaponType.IMC_PlasmaPistol:
                    weapon = eTextTag.WeaponPlasmaPistol;
                    break;
                case eWeaponType.IMC_PlasmaRifle:
                    weapon = eTextTag.WeaponPlasmaRifle;
                    break;
                case eWeaponType.IMC_RocketLauncher:
                    weapon = eTextTag.WeaponRocketLauncher;
                    break;
                case eWeaponType.IMC_Shotgun:
                    weapon = eTextTag.WeaponShotgun;
                    break;
                case eWeaponType.IMC_SniperRifle:
                    weapon = eTextTag.WeaponSniperRifle;
                    break;
            }
            return weapon;
        }


        public void LogKill(eDamageType damageType)
        {
            switch (damageType)
            {
                case eDamageType.IMC_AssaultRifleBullet:
                    Weapons[eWeaponType.IMC_AssaultRifle].Kills++;
                    break;
                case eDamageType.IMC_GrenadeLauncherRound:
                    Weapons[eWeaponType.IMC_GrenadeLauncher].Kills++;
                    break;
                case eDamageType.IMC_HandGrenade:
                    Weapons[eWeaponType.IMC_HeldGrenade].Kills++;
                    break;
                case eDamageType.IMC_LandMine:
                    Weapons[eWeaponType.IMC_HeldLandMine].Kills++;
                    break;
                case eDamageType.IMC_PlasmaPistolBoltAlphaPower:
                case eDamageType.IMC_PlasmaPistolBoltBetaPower:
                case eDamageType.IMC_PlasmaPistolBoltOmegaPower:
                    Weapons[eWeaponType.IMC_PlasmaPistol].Kills++;
                    break;
                case eDamageType.IMC_PlasmaRifleBolt:
                    Weapons[eWeaponType.IMC_PlasmaRifle].Kills++;
                    break;
                case eDamageType.IMC_RocketLauncherRound:
                    Weapons[eWeaponType.IMC_RocketLauncher].Kills++;
                    break;
                case eDamageType.IMC_ShotgunShrapnel:
                    Weapons[eWeaponType.IMC_Shotgun].Kills++;
                    break;
                case eDamageType.IMC_SniperRifleBullet:
                    Weapons[eWeaponType.IMC_SniperRifle].Kills++;
                    break;
                // Kicks, and any damage type not listed, add to no weapon's count but still
                // increase TotalKills below.
                case eDamageType.Kick:
                    break;
            }
            
            TotalKills++;
        }


    }
}
