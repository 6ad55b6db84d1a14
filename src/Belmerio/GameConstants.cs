namespace Belmerio
{
    /// <summary>
    /// Limits shared across the game and the editor.
    /// </summary>
    public static class GameConstants
    {
        /// <summary>
        /// Triangle budget of the hectometer being edited; the editor colours its triangle count
        /// from blue at none to red at this many.
        /// </summary>
        public const int MAX_TRIS_PER_LEVEL = 100000;
    }
}
