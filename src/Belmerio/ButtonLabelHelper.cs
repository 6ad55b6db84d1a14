/*
 * Draws controller button prompts: a button icon cut from the fonts texture, followed by a label,
 * and beam bars built from three pieces of a GUI texture. Each draw first picks the icon into the
 * shared field theButtonSprite. The private DrawButton then writes that sprite's screen position,
 * and DrawText reads its width and height to place the text, so the sprite must be chosen before
 * either runs. Icons and text both go through the font manager's fast text sprite batch. The talk
 * and pickup prompts draw nothing while the unit display box opacity is below 0.8.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;

namespace Belmerio
{
    public static class ButtonLabelHelper
	{
#region Coordinates
        
        private const int SIDE_WIDTH = 64;
        private const int SIDE_HEIGHT = 128;
        private const float SIDE_SCALE = 0.05f;
        

        /// <summary>
        /// Opacity of the unit display box below which the talk and pickup prompts are skipped.
        /// </summary>
        private const float DISPLAY_BOX_OPACITY_THRESHOLD   = 0.8f;
        /// <summary>
        /// Pixels between the right edge of the button icon and the start of its label.
        /// </summary>
        private const int HORIZONTAL_GAP    = 2;

        /// <summary>
        /// Icon chosen by the last SetTheButtonSprite or GetButtonAndLabelSize call; the draw
        /// methods read and reposition it.
        /// </summary>
        private static RegionedSprite theButtonSprite;

		/// <summary>
		/// Each icon is a 32 by 32 region of the fonts texture; its screen region starts at the
		/// origin and is moved when drawn.
		/// </summary>
		private static readonly RegionedSprite A_BUTTON_SPRITE = new RegionedSprite(
			new Rectangle( 0 , 480 ,  32 , 32 ),
			new Rectangle( 0 ,   0 ,  32 , 32 )
			);
		
		private static readonly RegionedSprite B_BUTTON_SPRITE = new RegionedSprite(
			new Rectangle( 32 , 480 ,  32 , 32 ),
			new Rectangle( 0 ,   0 ,  32 , 32 )
			);

        private static readonly RegionedSprite X_BUTTON_SPRITE = new RegionedSprite(
			new Rectangle( 0 , 448 ,  32 , 32 ),
			new Rectangle( 0 ,   0 ,  32 , 32 )
			);

        private static readonly RegionedSprite Y_BUTTON_SPRITE = new RegionedSprite(
			new Rectangle( 32 , 448 ,  32 , 32 ),
			new Rectangle( 0 ,   0 ,  32 , 32 )
			);

		#endregion

        /// <summary>
        /// Draws a 6-pixel-tall bar of the given width as a 3-pixel left cap, a 3-pixel right cap
        /// and a stretched middle, all tinted by beamColor scaled by the unit display box opacity.
        /// For X 10 and width 100, the right cap lands at (int)106.8 = 106 and the middle starts at
        /// 13 with width (int)93.6 = 93.
        /// </summary>
        public static void DrawBeam(Vector2 position, float width, Texture2D guiTexture, SpriteBatch spriteBatch, Color beamColor)
        {
            Color borderColor = new Color(beamColor.ToVector4() * GUIHelper.UnitDisplayBoxOpacity);
            // The left cap comes from the left half of the 64 by 128 source; the right cap below
            // uses the right half.
            Rectangle textureRegion = new Rectangle(0, 0, SIDE_WIDTH, SIDE_HEIGHT);
            Rectangle screenRegion = new Rectangle((int)position.X, (int)position.Y, 3, 6);

            RegionedSprite left = new RegionedSprite(textureRegion, screenRegion, guiTexture);
            left.Draw(spriteBatch, borderColor);

            textureRegion = new Rectangle(SIDE_WIDTH, 0, SIDE_WIDTH, SIDE_HEIGHT);
            screenRegion = new Rectangle((int)(position.X + width - 3.2f), (int)position.Y, 3, 6);

            RegionedSprite right = new RegionedSprite(textureRegion, screenRegion, guiTexture);
            right.Draw(spriteBatch, borderColor);

            textureRegion = new Rectangle(SIDE_WIDTH, 0, 0, SIDE_HEIGHT);
            screenRegion = new Rectangle((int)(position.X + 3.2f), (int)position.Y, (int)(width - 6.4f), 6);

            RegionedSprite middle = new RegionedSprite(textureRegion, screenRegion, guiTexture);
            middle.Draw(spriteBatch, borderColor);
        }
		
		public static void DrawButton(eButtonType type , StringBuilder label , Vector2 position)
		{
            DrawButton(type, label, position, eTextAlignment.UpperLeft, GUIHelper.WHITE_ADDITIVE_COLOR);
        }

		public static void DrawButton(eButtonType type , StringBuilder label , Vector2 position, eTextAlignment alignment)
		{
			DrawButton( type , label , position , alignment , GUIHelper.WHITE_ADDITIVE_COLOR );
		}
		
		public static void DrawButton(eButtonType type, StringBuilder label, Vector2 position, eTextAlignment alignment, float opacity)
		{
			// The opacity both scales the tint here and later sets its alpha in DrawText.
			Color color = new Color( GUIHelper.WHITE_ADDITIVE_COLOR.ToVector4() * opacity );
			DrawButton(type, label, position, alignment, color, opacity);
		}

        /// <summary>
        /// Measures with the button height included, so the alignment offset covers the taller of
        /// icon and label; the size is measured before rounding, and the rounded position is shared
        /// by icon and text.
        /// </summary>
        public static void DrawButton(eButtonType type, StringBuilder label, Vector2 position, eTextAlignment alignment, Color color, float opacity = 1.0f)
		{
			Vector2 size = GetButtonAndLabelSize( type , label , false );
			position += TextHelper.GetAlignmentOffset( size , alignment );
			SetTheButtonSprite( type );
			// Rounds to the nearest whole pixel for non-negative values, e.g. 10.4 becomes 10 and
			// 10.6 becomes 11, so icon and text sit on pixel boundaries.
			position.X = (int)(position.X + 0.5f);
			position.Y = (int)(position.Y + 0.5f);
			DrawButton( position , opacity );
			DrawText( label , eFont.Labels , position , size , color , opacity );
		}

        public static void DrawTalkWithButton(eButtonType type, StringBuilder label, StringBuilder entityName, Vector2 position)
        {
            // The prompt is hidden entirely until the display box is at least 80 percent opaque;
            // once shown, the icon is drawn fully opaque.
            if (GUIHelper.UnitDisplayBoxOpacity < DISPLAY_BOX_OPACITY_THRESHOLD)
            {
                return;
            }

            position.X = (int)(position.X + 0.5f);
            position.Y = (int)(position.Y + 0.5f);
            SetTheButtonSprite(type);
            DrawButton(position, 1.0f);

            // The small-font label starts 12 pixels above the icon's top, and the name is drawn 24
            // pixels below that, at Y + 12.
            Vector2 currentPosition = new Vector2(position.X + theButtonSprite.screenRegion.Width + HORIZONTAL_GAP, position.Y + TEXT_ABOVE_NAME_VERTICAL_OFFSET);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(GlobalAccess.TheFontManager.Get(eFont.Small), label, currentPosition, GUIHelper.WORLD_TEXT_COLOR);

            Vector2 nameDrawLocation = currentPosition;
            nameDrawLocation.Y += TEXT_ABOVE_NAME_HEIGHT;

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(GlobalAccess.TheFontManager.Get(eFont.Labels), entityName, nameDrawLocation, GUIHelper.WORLD_TEXT_COLOR);            
        }

        public static void DrawPickupButton(eButtonType type, StringBuilder pickupName, StringBuilder pickupDescription, Vector2 position)
        {
            if (GUIHelper.UnitDisplayBoxOpacity < DISPLAY_BOX_OPACITY_THRESHOLD)
            {
                return;
            }

            position.X = (int)(position.X + 0.5f);
            position.Y = (int)(position.Y + 0.5f);
            SetTheButtonSprite(type);
            DrawButton(position, 1.0f);

            // The pickup name sits 15 pixels above the icon top, with the description 28 pixels
            // lower at Y + 13.
            Vector2 currentPosition = new Vector2(position.X + theButtonSprite.screenRegion.Width + HORIZONTAL_GAP, position.Y + PICKUP_NAME_VERTICAL_OFFSET);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(GlobalAccess.TheFontManager.Get(eFont.Labels), pickupName, currentPosition, GUIHelper.WORLD_TEXT_COLOR);

            Vector2 descriptionDrawLocation = currentPosition;
            descriptionDrawLocation.Y += PICKUP_NAME_HEIGHT;

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(
                GlobalAccess.TheFontManager.Get(eFont.Small),
                pickupDescription,
                descriptionDrawLocation,
                GUIHelper.WORLD_TEXT_COLOR);
        }

		public static Vector2 GetButtonAndLabelSize(eButtonType type , StringBuilder label)
		{
			return GetButtonAndLabelSize( type , label , true );
		}

		/// <summary>
		/// Width is icon width + gap + label width, so a 32-pixel icon and a 50-pixel label give
		/// 84. Height is the label height alone unless ignoreButtonHeight is false, in which case
		/// it is the larger of label and icon. A type outside the four cases leaves theButtonSprite
		/// as the previous call set it.
		/// </summary>
		public static Vector2 GetButtonAndLabelSize( eButtonType type , StringBuilder label , bool ignoreButtonHeight )
		{
			switch( type )
			{
				case eButtonType.AButton:
					theButtonSprite = A_BUTTON_SPRITE;
					break;

				case eButtonType.BButton:
					theButtonSprite = B_BUTTON_SPRITE;
					break;
                
                case eButtonType.XButton:
                    theButtonSprite = X_BUTTON_SPRITE;
                    break;

                case eButtonType.YButton:
                    theButtonSprite = Y_BUTTON_SPRITE;
                    break;

			}


			Vector2 labelSize = GetLabelSize( label );

			float height = labelSize.Y;

			if( ignoreButtonHeight == false )
				height = System.Math.Max( labelSize.Y , theButtonSprite.screenRegion.Height );

			return new Vector2( theButtonSprite.screenRegion.Width + HORIZONTAL_GAP + labelSize.X , height );
		}

		public static Vector2 GetLabelSize(StringBuilder label)
		{
			return GlobalAccess.TheFontManager.Get(eFont.Labels).MeasureString(label);
		}

        /// <summary>
        /// Unlike GetButtonAndLabelSize, any unlisted type falls back to the A icon.
        /// </summary>
        private static void SetTheButtonSprite(eButtonType type)
        {
            switch (type)
            {
                case eButtonType.AButton:
                    theButtonSprite = A_BUTTON_SPRITE;
                    break;

                case eButtonType.BButton:
                    theButtonSprite = B_BUTTON_SPRITE;
                    break;
                    
                case eButtonType.XButton:
                    theButtonSprite = X_BUTTON_SPRITE;
                    break;

                case eButtonType.YButton:
                    theButtonSprite = Y_BUTTON_SPRITE;
                    break;

                default:
                    theButtonSprite = A_BUTTON_SPRITE;
                    break;
            }
        }
		
		/// <summary>
		/// Pixel offsets for the two-line talk and pickup prompts, measured from the rounded prompt
		/// position.
		/// </summary>
		private static int TEXT_ABOVE_NAME_VERTICAL_OFFSET  = -12;
		private static int TEXT_ABOVE_NAME_HEIGHT = 24;
        private static int PICKUP_NAME_VERTICAL_OFFSET = -15;
        private static int PICKUP_NAME_HEIGHT = 28;

		private static float GetButtonOpacity()
		{
			float range = 1.0f - DISPLAY_BOX_OPACITY_THRESHOLD;

			float rangeFactor = 1.0f / range;

			return ( GUIHelper.UnitDisplayBoxOpacity - DISPLAY_BOX_OPACITY_THRESHOLD ) * rangeFactor;
		}

        /// <summary>
        /// Moves the current icon to the position, lifted by 2.5 pixels before truncation (Y 100
        /// becomes 97), and draws it with every channel, alpha included, set to opacity.
        /// </summary>
        private static void DrawButton(Vector2 position, float opacity)
        {
            theButtonSprite.screenRegion.X = (int)(position.X + 0.5f);
            theButtonSprite.screenRegion.Y = (int)(position.Y - 2.5f);

            Color color = new Color(new Vector4(opacity));

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(
                GlobalAccess.TheMaterialManager.FontsTexture,
                theButtonSprite.screenRegion,
                theButtonSprite.textureRegion,
                color);
        }

        private static void DrawText(StringBuilder text, eFont font, Vector2 position, Vector2 size, Color textColor , float opacity)
        {
            // Replaces the colour's alpha while leaving its RGB unchanged; opacity 0.5 gives 127.
            textColor.A = (byte)(opacity * 255.0f);

            // Centring shift for a label taller than the icon: a 40-pixel label beside a 32-pixel
            // icon moves up by 4, and a shorter label is not moved.
            float verticalOffset = MathHelper.Max(0.0f, (size.Y - theButtonSprite.screenRegion.Height) / 2.0f);

            Vector2 textPosition = new Vector2( position.X + theButtonSprite.screenRegion.Width + HORIZONTAL_GAP, position.Y - verticalOffset );

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString( GlobalAccess.TheFontManager.Get(font), text, textPosition, textColor);
        }
    }
}
