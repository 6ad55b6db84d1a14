namespace Belmerio.GUI.MenuLibrary
{
    #region Using Directives

    using System.Collections.ObjectModel;

    #endregion

    /// <summary>
    /// Provides a specialized collection of spinner items.
    /// </summary>
    public class SpinnerItemCollection : Collection<SpinnerItem>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the SpinnerItemCollection class.
        /// </summary>
        public SpinnerItemCollection()
        {
        }

        #endregion
    }
}
