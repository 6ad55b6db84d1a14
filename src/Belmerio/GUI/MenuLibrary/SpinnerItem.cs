namespace Belmerio.GUI.MenuLibrary
{
    /// <summary>
    /// This data class holds the text and the value of an item in a Spinner.
    /// </summary>
    public class SpinnerItem
    {
        #region Properties
        /// <summary>
        /// The option's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The option's value.
        /// </summary>
        public string Value { get; set; }
        #endregion
    }
}
