namespace Belmerio.GUI.WorldIcons
{
    /// <summary>
    /// Using this enum, you can tell a LabelNode what text it should show to the player.
    /// The LabelNode has a database of text to describe each (for example, please search for this bag)
    /// </summary>
    public enum eLabelType
    {
        /// <summary>
        /// Each value needs matching text in the LabelNode's database, or that label cannot show.
        /// </summary>
        TalkWith,
        Search,
        Evaporating
    }
}
