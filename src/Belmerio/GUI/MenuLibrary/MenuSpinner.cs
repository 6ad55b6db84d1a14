namespace Belmerio.GUI.MenuLibrary
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    #endregion

    /// <summary>
    /// A MenuSpinner class provides a vertical collection of spinnable options that wrap horizontally. The class
    /// represents a horizontal scrolling list of text, such as found in the video options menu where the
    /// resolution can be changed.
    /// </summary>
    public class MenuSpinner : BaseMenuItem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the MenuSpinner class.
        /// </summary>
        public MenuSpinner()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Selection.
        /// </summary>
        public int Selection
        {
            get
            {
                return this.selection;
            }

            set
            {
                // The value is clamped to 0..Count, so the result can equal Count and the lower
                // bound is 0 even for an empty collection.
                this.selection = (int)MathHelper.Clamp(value, 0, this.collection.Count);
                // Marks the cached full text as stale so the postfix is rebuilt with the new
                // selection.
                this._fullTextIsDirty = true;
            }
        }

        /// <summary>
        /// Gets the SpinnerItems.
        /// </summary>
        public SpinnerItemCollection SpinnerItems
        {
            get
            {
                return this.collection;
            }
        }

        /// <summary>
        /// Gets the SelectedItem.
        /// </summary>
        public SpinnerItem SelectedItem
        {
            get
            {
                // This indexes the collection directly, so the collection must hold an item at the
                // current selection.
                return this.SpinnerItems[this.Selection];
            }
        }

        /// <summary>
        /// Gets the Postfix.
        /// </summary>
        public override string Postfix
        {
            get
            {
                // With no items there is no selection to show, so the postfix is empty.
                if (this.SpinnerItems.Count > 0)
                {
                    // For example, with items A, B, C and B selected this gives ": < B >".
                    return ": " + this.GetLeftChar() + " " + this.SelectedItem.Text + " " + this.GetRightChar();
                }

                return string.Empty;
            }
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
            // Left and right are ignored on an empty spinner and fall through to the base handler.
            if (this.SpinnerItems.Count > 0)
            {
                if (eMenuEventType.Left == type)
                {
                    // Increment stops at both ends rather than wrapping around.
                    this.Increment(-1);
                    handled = true; // we handled it, some receivers might want to know.

                    // The returned event carries the newly selected item's value so receivers can
                    // apply the option.
                    return
                        new MenuEventArgs(this.SelectedItem.Value, eMenuEventType.Left); // return a valid event if needed.
                }
                else if (eMenuEventType.Right == type)
                {
                    this.Increment(1);
                    handled = true; // we handled it, some receivers might want to know.

                    return new MenuEventArgs(this.SelectedItem.Value, eMenuEventType.Right);
                }
            }

            // not handled by us, so the next step in the chain will hopefully handle it.
            return base.HandleEvent(type, out handled);
        }

        /// <summary>
        /// Checks to see if the spinner is set on.
        /// </summary>
        /// <returns>
        /// Returns whether the spinner is set to on.
        /// </returns>
        public bool IsSetToOn()
        {
            // Matches the item's text against the literal "On", so this test depends on the item
            // text rather than its value.
            return this.SpinnerItems.Count > 0 && this.SelectedItem.Text == this.ON_TEXT;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the left spinner character.
        /// </summary>
        /// <returns>
        /// Returns the left spinner character.
        /// </returns>
        private string GetLeftChar()
        {
            // At the first item the left arrow is replaced by a space, showing that the selection
            // cannot move further left.
            if (this.Selection == 0)
            {
                return this.STOP_STRING;
            }

            return this.LEFT_STRING;
        }

        /// <summary>
        /// Get the right spinner character.
        /// </summary>
        /// <returns>
        /// Returns the right spinner character.
        /// </returns>
        private string GetRightChar()
        {
            // At the last item the right arrow is replaced by a space in the same way.
            if (this.Selection == this.SpinnerItems.Count - 1)
            {
                return this.STOP_STRING;
            }

            return this.RIGHT_STRING;
        }

        /// <summary>
        /// Iterate through the menu options.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private void Increment(int value)
        {
            // The previous selection is kept so a press at either end can be detected as producing
            // no change.
            var prev = this.Selection;

            this.Selection += value;
            if (this.Selection < 0)
            {
                this.Selection = 0; // stops at the end
            }

            // The setter allows Count, so this second clamp is what keeps the selection on the
            // last item.
            if (this.Selection >= this.SpinnerItems.Count)
            {
                this.Selection = this.SpinnerItems.Count - 1; // stops at end
            }

            // A move that changes nothing plays the invalid sound, telling the player they are
            // already at the end.
            if (prev != this.Selection)
            {
                // Only play spin sound when value has changed
                MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Spin, this.SpinSound));
            }
            else
            {
                MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Invalid, this.InvalidSound));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads from the file.
        /// </summary>
        /// <param name="contentReader">
        /// The content reader.
        /// </param>
        public override void Read(ContentReader contentReader)
        {
            base.Read(contentReader);

            // The item list is read after the base fields, so the content file must store the
            // fields in the same order.
            var items = contentReader.ReadObject<System.Collections.Generic.List<SpinnerItem>>();
            BaseMenuItem.CopyListToSpecializedCollection(this.SpinnerItems, items);
        }

        #endregion

        #region Fields

        /// <summary>
        /// The on text.
        /// </summary>
        private readonly string ON_TEXT = "On";

        /// <summary>
        /// The stop string.
        /// </summary>
        private readonly string STOP_STRING = " ";

        /// <summary>
        /// The left string.
        /// </summary>
        private readonly string LEFT_STRING = "<";

        /// <summary>
        /// The right string.
        /// </summary>
        private readonly string RIGHT_STRING = ">";

        /// <summary>
        /// The collection.
        /// </summary>
        private SpinnerItemCollection collection = new SpinnerItemCollection();

        /// <summary>
        /// The selection.
        /// </summary>
        private int selection;

        #endregion
    }
}
