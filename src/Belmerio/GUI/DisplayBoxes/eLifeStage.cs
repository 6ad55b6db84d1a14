namespace Belmerio.GUI.DisplayBoxes
{
    /// <summary>
    /// A DisplayBox can either be BEING_DISPLAYED or FADING_AWAY.
    /// These are referred to as the life stage of the DisplayBox.
    /// A life stage is made up of displaying several frames.
    /// </summary>
    public enum eLifeStage
    {
        /// <summary>
        /// The DisplayBox is arriving at its destination and remains there
        /// </summary>
        BEING_DISPLAYED,
        /// <summary>
        /// The DisplayBox was arriving and now is leaving
        /// </summary>
        FADING_AWAY
    }
}
