/*
 * Scores kills against a multiplier that starts at 1. Each kill adds its points times the current
 * multiplier, then counts toward the next rise, which stops at MAXIMUM_MULTIPLIER. A new rise that
 * beats the stored highest-multiplier statistic updates it. ResetMultiplier drops back to 1 and
 * clears the count; Reset also zeroes the points.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;

    /// <summary>
    /// The officer's score. Each kill is worth POINTS_FROM_URCHIN_KILL times the multiplier, and
    /// the multiplier rises by one every KILLS_PER_MULTIPLIER_INCREASE kills until the officer is
    /// hurt.
    /// </summary>
    public class ScoreManager : IScoreInterface
    {
        public const int POINTS_FROM_URCHIN_KILL = 100;
        /// <summary>
        /// Extra points added before multiplying when the kill came from a kick.
        /// </summary>
        public const int POINTS_FROM_KICK_KILL_BONUS = 50;
        public const int KILLS_PER_MULTIPLIER_INCREASE = 5;
        public const int MAXIMUM_MULTIPLIER = 8;

        public ScoreManager()
        {
            Multiplier = 1;
        }

        public int Points { get; set; }

        public int KillsSinceMultiplierChange { get; private set; }

        public int Multiplier { get; private set; }

        public void AddFromDamage(eDamageType damageType)
        {
            int points = POINTS_FROM_URCHIN_KILL;
            if (damageType == eDamageType.Kick)
                points += POINTS_FROM_KICK_KILL_BONUS;
            // Points use the multiplier from before this kill is counted. The fifth kill at x1
            // scores 100 and only then raises it to x2; a kick kill at x3 scores 450.
            Points += points * Multiplier;

            KillsSinceMultiplierChange++;
            // At the cap the count keeps growing past 5 and is never reset here.
            if (KillsSinceMultiplierChange >= KILLS_PER_MULTIPLIER_INCREASE && Multiplier < MAXIMUM_MULTIPLIER)
            {
                Multiplier++;
                KillsSinceMultiplierChange = 0;
                if (Multiplier > GlobalAccess.TheStatisticsManager.Gameplay.HighestMultiplier)
                    GlobalAccess.TheStatisticsManager.Gameplay.HighestMultiplier = Multiplier;
            }
        }

        public void ResetMultiplier()
        {
            Multiplier = 1;
            KillsSinceMultiplierChange = 0;
        }

        public void Reset()
        {
            Points = 0;
            ResetMultiplier();
        }
    }
}
