/*
 * Represents one selectable sub-menu entry. It loads its label, frame texture region, sound names
 * and size from content, moves its position and text colour toward targets, and draws a frame and
 * centred text. Selecting or deselecting only retargets the colour dampers, so Update must run
 * each frame for colours and positions to move. Assigning Text marks a cached
 * prefix-plus-text-plus-postfix string dirty, which DrawText rebuilds and remeasures on its next
 * call. Both draw methods skip the item when its offset top edge is above the shared MinimumY.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.MenuLibrary
{
    /// <summary>
    /// Contains all the properties an item within a list has.
    /// </summary>
    public class BaseMenuItem
    {
        #region Constant Values
        // glyph values
        protected const int GLYPH_OFFSET_X = -272;
        protected const int GLYPH_OFFSET_Y = 0;

        // text values
        protected const int TEXT_HORIZONTAL_OFFSET = -3;
        protected const int TEXT_VERTICAL_OFFSET = 0;
        protected const int METALLIC_TEXT_VERTICAL_OFFSET = -1;

        // smooth times
        protected const float POSITION_SMOOTH_TIME = 0.1f;
        protected const float TEXT_COLOR_SMOOTH_TIME = 0.1f;
        protected const float TEXT_OUTLINE_COLOR_SMOOTH_TIME = 0.2f;

        // text and glyph properties
        static readonly Color TEXT_UNSELECTED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        static readonly Color TEXT_UNSELECTED_OUTLINE_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        static readonly Color TEXT_SELECTED_COLOR = new Color(0.8f, 0.47f, 0.0f, 1.0f);
        static readonly Color TEXT_SELECTED_OUTLINE_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        #endregion

        #region Static
        /// <summary>
        /// Shared by every item: DrawFrame and DrawText skip any item whose offset Y is less than
        /// this, so changing it affects all menus at once.
        /// </summary>
        public static float MinimumY = 224;
        #endregion

        #region Members
        protected readonly Vector2 GLYPH_SIZE = new Vector2(304f, 64f);
        protected eFont _font = eFont.Metallic;
        /// <summary>
        /// Set whenever Text is assigned and cleared by RecreateFullText; while set, DrawText
        /// rebuilds _fullText and recomputes _textOffset before drawing.
        /// </summary>
        protected bool _fullTextIsDirty;

        Vector2 _currentSize;
        Vector2 _desiredSize;
        bool _isSelected;

        readonly Vector3CriticalDamper _positionDamper;
        readonly Vector4CriticalDamper _textColorDamper;
        readonly Vector4CriticalDamper _textOutlineDamper;
        Rectangle _textureRectangle;
        StringBuilder _text;
        StringBuilder _fullText;
        /// <summary>
        /// Centring offset of _fullText inside DesiredSize, cached between rebuilds; later changes
        /// to DesiredSize or _font do not refresh it until Text is assigned again.
        /// </summary>
        Vector2 _textOffset;
        #endregion

        #region Properties
        public SubMenu Parent { get; set; }

        public virtual string Prefix
        {
            get { return string.Empty; }
        }

        public virtual string Postfix
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Assigning replaces the builder and marks the full text dirty; appending to the returned
        /// builder in place does not set the flag, so DrawText keeps drawing the old cached text.
        /// </summary>
        public StringBuilder Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _fullTextIsDirty = true;
            }
        }

        public string OverSound { get; set; }

        public string PressSound { get; set; }

        public string InvalidSound { get; set; }

        public string CancelSound { get; set; }

        public string SpinSound { get; set; }

        public string SlideSound { get; set; }

        public string ExpandSound { get; set; }

        public Vector2 CurrentPosition
        {
            get { return new Vector2(_positionDamper.CurrentValue.X, _positionDamper.CurrentValue.Y); }
            set { _positionDamper.CurrentValue = new Vector3(value.X, value.Y, 0); }
        }

        public Vector2 DesiredPosition
        {
            get { return new Vector2(_positionDamper.TargetValue.X, _positionDamper.TargetValue.Y); }
            set { _positionDamper.TargetValue = new Vector3(value.X, value.Y, 0); }
        }

        public Vector2 CurrentSize
        {
            get { return _currentSize; }
            set { _currentSize = value; }
        }

        public Vector2 DesiredSize
        {
            get { return _desiredSize; }
            set { _desiredSize = value; }
        }

        public virtual float DrawHeight
        {
            get { return _desiredSize.Y; }
        }

        // it is strictly forbidden for this to ever trigger the parent to change selection, if for some reason you need that, make it unsettable
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;

                // Only the dampers' targets change here; the visible colour moves toward them over
                // later Update calls.
                if (value)
                {
                    _textColorDamper.TargetValue = TEXT_SELECTED_COLOR.ToVector4();
                    _textOutlineDamper.TargetValue = TEXT_SELECTED_OUTLINE_COLOR.ToVector4();
                }
                else
                {
                    _textColorDamper.TargetValue = TEXT_UNSELECTED_COLOR.ToVector4();
                    _textOutlineDamper.TargetValue = TEXT_UNSELECTED_OUTLINE_COLOR.ToVector4();
                }
            }
        }
        #endregion

        /// <summary>
        /// Appends each list item in order to the existing collection without clearing it, so
        /// repeated calls accumulate duplicates.
        /// </summary>
        protected static void CopyListToSpecializedCollection<T, K>(T specialCollection, List<K> genericCollection) where T : Collection<K>
        {
            foreach (var item in genericCollection)
            {
                specialCollection.Add(item);
            }
        }

        /// <summary>
        /// Keeps RGB and maps the size of transitionAmount to alpha as 255 * (1 - |t|), truncated
        /// to a byte: t = 0 gives 255, t = 0.5 or -0.5 gives 127, t = 1 gives 0.
        /// </summary>
        public static Color GetColorFromTransition(Color startColor, float transitionAmount)
        {
            var newAlpha = (byte)(255 * (1.0f - Math.Abs(transitionAmount)));
            var newColor = new Color(startColor.R, startColor.G, startColor.B, newAlpha);

            return newColor;
        }

        public BaseMenuItem()
        {
            _positionDamper = new Vector3CriticalDamper(Vector3.Zero, POSITION_SMOOTH_TIME);
            _textColorDamper = new Vector4CriticalDamper(TEXT_UNSELECTED_COLOR.ToVector4(), TEXT_COLOR_SMOOTH_TIME);
            _textOutlineDamper = new Vector4CriticalDamper(TEXT_UNSELECTED_OUTLINE_COLOR.ToVector4(), TEXT_OUTLINE_COLOR_SMOOTH_TIME);
            // Text starts empty and _fullTextIsDirty starts false, so DrawText draws nothing until
            // Text is assigned.
            _text = new StringBuilder(64);
            _fullText = new StringBuilder(64);
            CurrentPosition = Vector2.Zero;
        }

        /// <summary>
        /// Base items consume no events: handled is false and no event args are returned.
        /// </summary>
        public virtual MenuEventArgs HandleEvent(eMenuEventType type, out bool handled)
        {
            handled = false;

            return null;
        }

        public virtual void DrawFrame(Vector2 positionOffset, GUI_SpriteSheetBatch spriteBatch, Rectangle glyphRectangle)
        {
            var yPos = CurrentPosition.Y + positionOffset.Y;

            if (yPos < MinimumY)
            {
                return;
            }

            var frame = new RegionedSprite();
            frame.textureRegion = _textureRectangle;
            // The frame uses DesiredSize while its position follows the damper's current value.
            frame.screenRegion = new Rectangle((int)positionOffset.X+(int)CurrentPosition.X, (int)positionOffset.Y+ (int)CurrentPosition.Y, (int)DesiredSize.X, (int)DesiredSize.Y);

            spriteBatch.Draw(frame.screenRegion, frame.textureRegion, Color.White);
        }

        public virtual BaseMenuItem GetSelectedMenuItem(bool selected)
        {
            // Leaf items answer for themselves, and return null when the caller reports the item
            // as not selected.
            if (!selected) { return null; }

            return this;
        }

        public Vector2 GetButtonPosition()
        {
            // Requires Parent to be set. X is anchored to the parent's target X, not its animated
            // one, while Y follows this item's animated Y.
            var xPosition = Parent.DesiredPosition.X + GLYPH_OFFSET_X;
            var yPosition = CurrentPosition.Y + GLYPH_OFFSET_Y;

            // Centres the 64-pixel glyph vertically when the parent is taller: a parent 96 high
            // adds (96 - 64) / 2 = 16 to Y; a shorter parent leaves Y unchanged.
            if (Parent.DesiredSize.Y > GLYPH_SIZE.Y)
            {
                yPosition += ((Parent.DesiredSize.Y - GLYPH_SIZE.Y) / 2.0f);
            }

            return new Vector2(xPosition, yPosition);
        }

        public virtual void Update(float timeElapsed, IGUI_LightInterface dynamicLight)
        {
            _positionDamper.Update(timeElapsed);
            _textColorDamper.Update(timeElapsed);
            _textOutlineDamper.Update(timeElapsed);
        }

        public virtual void Read(ContentReader contentReader)
        {
            // Fields are read in a fixed order that the content stream must match: text, then four
            // Int32s as the texture rectangle's X, Y, width and height, then one discarded string,
            // then seven sound names in the order below, then width and height. Assigning through
            // Text marks the full text dirty.
            Text = new StringBuilder(contentReader.ReadString());

            _textureRectangle = new Rectangle(contentReader.ReadInt32(), contentReader.ReadInt32(), contentReader.ReadInt32(), contentReader.ReadInt32());
            // Read and discarded to keep the stream aligned.
            contentReader.ReadString();

            OverSound = contentReader.ReadString();
            SlideSound = contentReader.ReadString();
            SpinSound = contentReader.ReadString();
            PressSound = contentReader.ReadString();
            CancelSound = contentReader.ReadString();
            InvalidSound = contentReader.ReadString();
            ExpandSound = contentReader.ReadString();

            _desiredSize = new Vector2(contentReader.ReadInt32(), contentReader.ReadInt32());
        }

        public virtual void DrawText(Vector2 positionOffset)
        {
            if (_text.Length == 0) { return; }

            var yPos = CurrentPosition.Y + positionOffset.Y;

            if (yPos < MinimumY)
            {
                return;
            }

            if (_fullTextIsDirty)
            {
                RecreateFullText();

                var font = Core.GlobalAccess.TheFontManager.Get(_font);
                var dimensions = font.MeasureString(_fullText);

                // Centres the text in the desired box. With width 304 and text 200 wide, X = (304
                // - 200) / 2 - 3 = 49. With height 64 and text 30 high, Y = 17, then 16 after the
                // Metallic adjustment.
                _textOffset.X = (DesiredSize.X - dimensions.X) / 2.0f + TEXT_HORIZONTAL_OFFSET;
                _textOffset.Y = (DesiredSize.Y - dimensions.Y) / 2.0f;

                if (_font == eFont.Metallic)
                {
                    _textOffset.Y += METALLIC_TEXT_VERTICAL_OFFSET;
                }
                else
                {
                    _textOffset.Y += TEXT_VERTICAL_OFFSET;
                }
            }

            var drawPosition = CurrentPosition + _textOffset + positionOffset;

            // Draws the cached _fullText with the animated main text colour.
            FontManager.TheTextSpriteBatch.DrawText(_fullText, _font, drawPosition, new Color(_textColorDamper.CurrentValue));
        }

        protected void RecreateFullText()
        {
            _fullText.Length = 0;
            // Prefix and Postfix are virtual so subclasses can decorate the label; they are read
            // only during a rebuild, so changes to them show only once _fullTextIsDirty is set
            // again.
            _fullText.Append(Prefix + _text + Postfix);
            _fullTextIsDirty = false;
        }
    }
}
