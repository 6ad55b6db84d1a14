namespace Belmerio.Core
{
    using System.Text;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Contract for an event log. It is initialized with the Game, can be reset, and is updated
    /// with elapsed time each frame and drawn in the GUI pass.
    /// </summary>
    public interface IEventLoggerInterface
    {
        void Initialize(Game game);

        void Reset();

        void Update(float timeElapsed);
        void DrawGUI();

        /// <summary>
        /// Each Log method takes a StringBuilder holding the text for one category: objectives,
        /// major events, judgments, reconnaissance, score, suggestions, pickups, weapons or hints.
        /// </summary>
        void LogNewObjective(StringBuilder eventText);
        void LogObjectiveComplete(StringBuilder eventText);
        void LogMajorEvent(StringBuilder eventText);
        void LogJudgment(StringBuilder eventText);
        void LogReconnaissance(StringBuilder eventText);
        void LogScore(StringBuilder scoreText);
        void LogSuggestion(StringBuilder suggestionText);
        void LogPickup(StringBuilder eventText);
        void LogWeapon(StringBuilder eventText);
        void LogHint(StringBuilder eventText);
    }
}
