namespace Belmerio.GUI.MenuLibrary
{
    #region Using Directives

    using Belmerio.Engine.Graphics;

    using Microsoft.Xna.Framework.Content;

    #endregion

    /// <summary>
    /// A root level item.
    /// </summary>
    public class RootButton : BaseMenuItem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the RootButton class.
        /// </summary>
        public RootButton()
        {
            // Root buttons use the smaller italic font, unlike the base menu item default.
            this._font = eFont.Labels;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Handle an event from the menu invoker and possibly post a new custom event to the invoker event
        /// table.
        /// </summary>
        /// <param name="type">
        /// Represents the type of the source event which caused this event to be called.
        /// </param>
        /// <param name="handled">
        /// Represents whether there is at least one receiver that requested the original event to be handled.
        /// </param>
        /// <returns>
        /// Represents a possible new custom event to be added to the invoker event table.
        /// </returns>
        public override MenuEventArgs HandleEvent(eMenuEventType type, out bool handled)
        {
            // A toggle event is claimed here, but the base call below also writes handled, so the
            // base decides the final value.
            if (type == eMenuEventType.Press)
            {
                handled = true;
            }

            return base.HandleEvent(type, out handled);
        }

        #endregion
    }
}
