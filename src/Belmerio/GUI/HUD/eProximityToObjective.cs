namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// How close the monster-hunter is to their objective.
    /// This is displayed as an icon in the MinimapOverlay
    /// </summary>
    public enum eProximityToObjective
    {
        /// <summary>
        /// Clumsy - use stealth! :)
        /// </summary>
        Far,
        /// <summary>
        /// On edge of range. Maybe begin slow monster attack.
        /// </summary>
        Medium,
        /// <summary>
        /// Charge now - for the jewels!!! Begin full monster attack.
        /// </summary>
        Near
    }
}
