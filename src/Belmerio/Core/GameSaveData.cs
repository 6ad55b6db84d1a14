/*
 * Holds a snapshot of the game for saving: officer placement and camera yaw, weapon loadout as
 * strings, gameplay statistics, a top-score table, per-weapon data, and lists of mob, NPC and
 * searchable state. The constructor seeds five blank score rows and nine weapon entries. UpdateAll
 * then copies current values from the global managers into the fields. AttemptToAddHighScore keeps
 * the score table at a fixed length, inserting new scores ahead of lower ones.
 */
using System;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
namespace Belmerio.Core
{
    public class GameSaveData
    {
        #region Header

        public int Version = 0;

        #endregion
        #region Misc
        public Vector3 OfficerPosition = Vector3.Zero;
        public Vector3 SaveBeaconPosition = Vector3.Zero;
        public float OfficerYaw = 0.0f;
        public float CameraYaw = 0.0f;
        public int Score = 0;
        #endregion
        #region Objective
        public int MobIndex = 0;
        #endregion
        #region Officer
        public string ActiveWeapon;
        public string StoredOnBackWeapon;
        public string StoredAtSideWeapon;
        public string SecondaryWeapon;
        public int AssaultRifleAmmo = 0;
        public int GrenadeLauncherAmmo = 0;
        public int HeldGrenadeAmmo = 0;
        public int HeldLandMineAmmo = 0;
        public int PlasmaRifleAmmo = 0;
        public int RocketLauncherAmmo = 0;
        public int ShotgunAmmo = 0;
        public int SniperRifleAmmo = 0;
        #endregion
        #region Statistics
        public string Difficulty;
        public float TimeTakenInSeconds = 0.0f;
        public int IncapacitatedCount = 0;
        public int HighestMultiplier = 0;
        public int TotalKills = 0;
        public int Judgments = 0;
        /// <summary>
        /// Capacity 5 matches the five placeholder rows the constructor adds. AttemptToAddHighScore
        /// depends on rows being present: with an empty table its loop never inserts anything.
        /// </summary>
        public SerializableList<SavedScore> TopScores = new SerializableList<SavedScore>(5);
        /// <summary>
        /// Capacity 9 matches the nine weapon types the constructor adds.
        /// </summary>
        public SerializableDictionary<eWeaponType, WeaponData> Weapons = new SerializableDictionary<eWeaponType, WeaponData>(9);
        #endregion
        #region Mobs
        public SerializableList<MobSaveData> Mobs = new SerializableList<MobSaveData>(32);
        #endregion
        #region NPCs
        public SerializableList<NPCSaveData> TalkativeNPCS = new SerializableList<NPCSaveData>(16);
        #endregion
        #region Searchables
        public SerializableList<SearchableSaveData> Searchables = new SerializableList<SearchableSaveData>(64);
        #endregion


        public GameSaveData()
        {
            this.TopScores.Add(new SavedScore());
            this.TopScores.Add(new SavedScore());
            this.TopScores.Add(new SavedScore());
            this.TopScores.Add(new SavedScore());
            this.TopScores.Add(new SavedScore());

            this.Weapons.Add(eWeaponType.IMC_AssaultRifle, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_GrenadeLauncher, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_HeldGrenade, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_HeldLandMine, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_PlasmaPistol, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_PlasmaRifle, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_RocketLauncher, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_Shotgun, new WeaponData());
            this.Weapons.Add(eWeaponType.IMC_SniperRifle, new WeaponData());
        }
        /// <summary>
        /// Copies live state from the global managers into this record. With isAtStart true,
        /// officer position, officer yaw and camera yaw keep their current values (Vector3.Zero and
        /// 0 on a new record); every other field is refreshed in both cases. The current officer
        /// and all four of its weapon slots are read directly.
        /// </summary>
        public void UpdateAll(bool isAtStart)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            if (isAtStart == false)
            {
                this.OfficerPosition = officer.Position;
                this.OfficerYaw = officer.Yaw;
                this.CameraYaw = GlobalAccess.TheCamera.GetData().Yaw;
            }

            // Weapon slots are saved as the names produced by ToString, not as enum values.
            this.ActiveWeapon = officer.Weapons.Active.WeaponType.ToString();
            this.StoredOnBackWeapon = officer.Weapons.StoredOnBack.WeaponType.ToString();
            this.StoredAtSideWeapon = officer.Weapons.StoredAtSide.WeaponType.ToString();
            this.SecondaryWeapon = officer.Weapons.Secondary.WeaponType.ToString();

            this.Difficulty = GlobalAccess.TheStatisticsManager.Gameplay.Difficulty.ToString();
            this.TimeTakenInSeconds = GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds;
            this.IncapacitatedCount = GlobalAccess.TheStatisticsManager.Gameplay.IncapacitatedCount;
            this.HighestMultiplier = GlobalAccess.TheStatisticsManager.Gameplay.HighestMultiplier;
            this.TotalKills = GlobalAccess.TheStatisticsManager.Gameplay.TotalKills;
            this.Judgments = GlobalAccess.TheStatisticsManager.Gameplay.Judgments;
            this.MobIndex = GlobalAccess.TheObjectiveManager.MobIndex;
            // Must run before Score is assigned. AttemptToAddHighScore skips a score equal to
            // this.Score, so after the assignment the same points would be rejected. For the same
            // reason, a repeat save with unchanged points adds no duplicate row.
            this.AttemptToAddHighScore(officer.Score.Points);
            this.Score = officer.Score.Points;

            // Replaces the nine default entries built by the constructor with whatever the
            // statistics manager currently holds.
            this.Weapons = GlobalAccess.TheStatisticsManager.Gameplay.Weapons;
        }
        /// <summary>
        /// Inserts the score above the first entry it ties or beats, then drops the last row so the
        /// count stays the same. Zero and negative scores, and the score this record already
        /// holds, are ignored, so saving again with the same score adds nothing. For example, with
        /// scores 900, 500, 300, 0, 0, a score of 500 goes in at index 1 and the last 0 is removed.
        /// </summary>
        public void AttemptToAddHighScore(int score)
        {
            if (score <= 0 || score == this.Score)
            {
                return;
            }
            int numberOfScores = this.TopScores.Count;

            // Looks for the first row the new score ties or beats. If the score is below every
            // row, the loop ends without changing the table.
            for (int i = 0; i < numberOfScores; i++)
            {
                SavedScore savedScore = this.TopScores[i];
                if (score >= savedScore.Score)
                {
                    SavedScore newScore = new SavedScore();
                    // Stamps the row with the current local date: full month name, day, and
                    // four-digit year.
                    newScore.Date = DateTime.Now.ToString("MMMM d, yyyy");
                    newScore.Score = score;
                    this.TopScores.Insert(i, newScore);
                    // Removing the last row after the insert keeps the row count unchanged.
                    this.TopScores.RemoveAt(this.TopScores.Count - 1);
                    break;
                }
            }
        }
    }
}
