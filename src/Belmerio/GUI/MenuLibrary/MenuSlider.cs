/*
 * Defines two content-loaded menu items. The slider keeps a float value between Minimum and
 * Maximum, steps it with Left and Right events and shows it as a text bar. The button answers
 * Press with its string argument. Both read their settings from a ContentReader after the base
 * item's fields, so the read order must match the written content.
 */
using System;
using Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.GUI.MenuLibrary
{
    #region MenuSlider

    public class MenuSlider : BaseMenuItem
    {
        #region private properties

        private readonly string LEFT_CHAR = "[";
        private readonly string RIGHT_CHAR = "]";
        private readonly string SPACER_CHAR = "-";
        private readonly string CURSOR_CHAR = "I";

        private float selection;
        private float minimum;

        #endregion
        #region public properties

        /// <summary>
        /// Setting Minimum also moves the current selection to it.
        /// </summary>
        public float Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                selection = value;
            }
        }
        public float Maximum { get; set; }
        public int Selection
        {
            get
            {
                // The value is rounded half up to an int, so 2.5 reads as 3.
                return (int)(selection + 0.5f);
            }
            set
            {
                selection = value;
                _fullTextIsDirty = true;
            }
        }
        public int Width { get; set; }

        public override string Postfix { get { return ":  " + GetSliderString(); } }

        private float Interval
        {
            // This is the value step per bar cell. For example, Minimum 0, Maximum 9 and Width 10
            // give 1.
            get { return (Maximum - Minimum + 1) / Width; }
        }

        #endregion


        /// <summary>
        /// The cursor goes in the first cell whose value reaches the selection, and every other
        /// cell is a spacer. With the example above, selection 3 gives "[---I------]".
        /// </summary>
        private string GetSliderString()
        {
            string s = LEFT_CHAR;
            bool cursorOn = false;
            for (int i = 0; i < Width; ++i)
            {
                if (Minimum + (Interval * i) >= selection && !cursorOn)
                {
                    s += CURSOR_CHAR;
                    cursorOn = true;
                }
                else
                {
                    s += SPACER_CHAR;
                }
            }
            return s + RIGHT_CHAR;
        }

        public override MenuEventArgs HandleEvent(eMenuEventType type, out bool handled)
        {
            if (type == eMenuEventType.Left)
            {
                // The value changes first, and the event then still goes to the base item, which
                // sets handled.
                IncrementSelection(-Interval);
            }
            else if (type == eMenuEventType.Right)
            {
                IncrementSelection(Interval);
            }

            return base.HandleEvent(type, out handled);
        }

        /// <summary>
        /// The value is clamped to the range. A real change marks the text dirty and posts Slide. A
        /// press that leaves the value unchanged, such as Right at Maximum, posts Invalid instead.
        /// </summary>
        private void IncrementSelection(float delta)
        {
            float old = selection;
            selection += delta;
            selection = MathHelper.Clamp(selection, Minimum, Maximum);

            if (!old.Equals(selection))
            {
                _fullTextIsDirty = true;
                MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Slide, OverSound));
            }
            else
            {
                MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Invalid, InvalidSound));
            }
        }

        public override void Read(ContentReader contentReader)
        {
            base.Read(contentReader);
            Minimum = contentReader.ReadSingle();
            Maximum = contentReader.ReadSingle();
            Width = contentReader.ReadInt32();
            // This overwrites selection with Minimum, the same value the Minimum setter already
            // stored.
            selection = Minimum;
        }
    }

    #endregion

    #region MenuButton

    public class MenuButton : BaseMenuItem
    {
        public string Arg { get; set; }

        public override MenuEventArgs HandleEvent(eMenuEventType type, out bool handled)
        {
            if (type == eMenuEventType.Press)
            {
                // Press is handled here and returns the button's Arg. Every other event goes to
                // the base item.
                handled = true;

                return new MenuEventArgs(Arg, eMenuEventType.Press, PressSound);
            }

            return base.HandleEvent(type, out handled);
        }

        public override void Read(ContentReader contentReader)
        {
            base.Read(contentReader);
            Arg = contentReader.ReadString();
        }
    }

    #endregion
}
