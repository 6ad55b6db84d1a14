/*
 * Contract for an officer's score: settable points, a multiplier with kills counted since it last
 * changed, additions based on damage type, and a multiplier reset.
 */
namespace Belmerio.Core
{
    public interface IScoreInterface
    {
        int Points { get; set; }

        int KillsSinceMultiplierChange { get; }
        int Multiplier { get; }

        void AddFromDamage(eDamageType damageType);

        /// <summary>
        /// Player has taken damage.
        /// </summary>
        void ResetMultiplier();
    }
}
