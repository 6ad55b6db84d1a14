namespace Belmerio.GUI.DisplayBoxes
{
    /// <summary>
    /// Used when showning the next menu box. You can tell the next 
    /// menu-box to show you all the choices for the current DialogLine,
    /// or show the next DisplayBox if there is one, or show the root menu-box,
    /// or close the whole menu-box series. This allows us to return to various neat 
    /// locations in the conversation tree, to the next menu-box (of DisplayPage),
    /// or even close alltogether
    /// </summary>
    public enum eMenuBoxNextStep
    {
        /// <summary>
        /// Only these four steps exist, so code choosing the next menu box must handle each of
        /// them; adding a value means updating every switch over this enum.
        /// </summary>
        GO_TO_ROOT,
        GO_TO_SUBSEQUENT_DISPLAY_BOX,
        SHOW_MORE_CHOICES,
        CLOSE_MENU_BOX
    }
}
