/*
 * Base for page views: holds the texture and screen regions for the title, background panel,
 * bottom bar, website label and A/B button prompts, plus draw helpers that subclasses combine in
 * DrawGUI. Initialize must run before DrawWebsite or DrawButtons, since it stores the button texts
 * and sets up the website label. The shaded-area helpers draw through the font manager's fast text
 * batch, so callers wrap them in its Begin and End, as the credits page does; DrawTitle uses a
 * different batch. The title appears only in the front-end context, and its backdrop also appears
 * when forced.
 */
using System.Text;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// Contains all information about the appearance of a page.
    /// </summary>
    public abstract class ViewBasePage
	{
		#region Constant Values
        static readonly Rectangle TITLE_BACKGROUND_TEXTURE_REGION = new Rectangle(64, 448, 224, 64);
        /// <summary>
        /// Title regions are placed relative to the top of the safe frame, and the bar and button
        /// prompts relative to its bottom, so they follow SAFE_FRAME.
        /// </summary>
        static readonly Rectangle TITLE_BACKGROUND_SCREEN_REGION = new Rectangle(368, GUIDimensions.SAFE_FRAME.Top - 24, 588, 168);
        protected static readonly Rectangle TITLE_TEXTURE_REGION = new Rectangle(512, 368, 512, 144);
        protected static readonly Rectangle TITLE_SCREEN_REGION = new Rectangle(384, GUIDimensions.SAFE_FRAME.Top - 8, 512, 144);
        static readonly Rectangle BACKGROUND_TEXTURE_REGION = new Rectangle(288, 448, 96, 64);
        static readonly Rectangle BACKGROUND_SCREEN_REGION = new Rectangle(652, 224, 520, 240);
        protected static readonly Rectangle BIG_BACKGROUND_SCREEN_REGION = new Rectangle(652, 224, 520, 352);
        protected readonly Color MAIN_COLOR = GUIHelper.PAGE_COLOR;
        protected readonly Color SECONDARY_COLOR = GUIHelper.PARAGRAPH_COLOR;
        /// <summary>
        /// Zero width in the texture means the bar draws a single column of texels stretched across
        /// the full GUIDimensions.WIDTH pixel bar.
        /// </summary>
        static readonly Rectangle BAR_TEXTURE_REGION = new Rectangle(320, 448, 0, 64);
        static readonly Rectangle BAR_SCREEN_REGION = new Rectangle(0, GUIDimensions.SAFE_FRAME.Bottom - 46, GUIDimensions.WIDTH, 48);
        protected readonly Vector2 WEBSITE_POSITION = new Vector2(GUIDimensions.CENTER_X, GUIDimensions.SAFE_FRAME.Bottom - 3);
        static readonly Vector2 A_BUTTON_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right - 128, GUIDimensions.SAFE_FRAME.Bottom);
        static readonly Vector2 B_BUTTON_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right - 92, GUIDimensions.SAFE_FRAME.Bottom);
        static readonly Color TITLE_SHADED_COLOR = new Color(255, 255, 255, 80);
        static readonly Color SHADED_COLOR = new Color(255, 255, 255, 88);
        protected static readonly Color _titleColor = new Color(176, 176, 176, 255);
		#endregion

		#region Members
        /// <summary>
        /// When true, DrawShadedTitleArea draws the title backdrop outside the front-end context
        /// too.
        /// </summary>
        protected bool _forceDrawTitleSpriteBackground;
		protected readonly RegionedSprite _titleSprite = new RegionedSprite(TITLE_TEXTURE_REGION, TITLE_SCREEN_REGION);
        /// <summary>
        /// Per instance and not readonly, so a subclass can replace it; the static sprites below
        /// are shared by every page.
        /// </summary>
        protected RegionedSprite _backgroundSprite = new RegionedSprite(BACKGROUND_TEXTURE_REGION, BACKGROUND_SCREEN_REGION);
        static readonly RegionedSprite _titleBackgroundSprite = new RegionedSprite(TITLE_BACKGROUND_TEXTURE_REGION, TITLE_BACKGROUND_SCREEN_REGION);
        static readonly RegionedSprite _barSprite = new RegionedSprite(BAR_TEXTURE_REGION, BAR_SCREEN_REGION);
        readonly Label _website = new Label();
        StringBuilder _aButtonText;
        StringBuilder _bButtonText;
		#endregion

        /// <summary>
        /// Draws the graphical user interface.
        /// </summary>
        public abstract void DrawGUI(IGUI_LightManagerInterface guiLightManager);

        /// <summary>
        /// Either text may be null, in which case DrawButtons skips that prompt.
        /// </summary>
        protected virtual void Initialize(StringBuilder aButtonText, StringBuilder bButtonText)
        {
            _aButtonText = aButtonText;
            _bButtonText = bButtonText;

            var measurement = Core.GlobalAccess.TheFontManager.Get(eFont.Small).MeasureString(LocalizationHelper.GetStringBuilder(eTextTag.Website));
            // The website text is measured in the small font and shifted by its Upper alignment
            // offset, so WEBSITE_POSITION acts as an alignment anchor rather than the text's
            // corner.
            var position = WEBSITE_POSITION + TextHelper.GetAlignmentOffset(measurement, eTextAlignment.Upper);
            _website.Setup(eTextTag.Website, position, eFont.Small, GUIHelper.WEBSITE_COLOR);
        }

		protected void DrawTitle()
		{
            // The title itself is drawn only in the front-end context, with no override flag.
            if (Context.Current == eContext.FRONT_END)
            {
                FontManager.TheTextSpriteBatch.Draw(_titleSprite, _titleColor);
            }
		}

        protected void DrawShadedAreas()
        {
            DrawShadedTitleArea();
            DrawShadedBackgroundArea();
            DrawShadedBarArea();
        }

        protected void DrawShadedTitleArea()
        {
            if (Context.Current == eContext.FRONT_END || _forceDrawTitleSpriteBackground)
            {
                // Each shaded area draws a region of the fonts texture through the fast text batch
                // with a partly transparent white tint.
                Core.GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(Core.GlobalAccess.TheMaterialManager.FontsTexture, _titleBackgroundSprite.screenRegion, _titleBackgroundSprite.textureRegion, TITLE_SHADED_COLOR, 0f, Vector2.Zero, SpriteEffects.None, 0f);
            }
        }

        protected void DrawShadedBackgroundArea()
        {
            Core.GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(Core.GlobalAccess.TheMaterialManager.FontsTexture, _backgroundSprite.screenRegion, _backgroundSprite.textureRegion, SHADED_COLOR, 0f, Vector2.Zero, SpriteEffects.None, 0f);
        }

        protected static void DrawShadedBarArea()
        {
            Core.GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(Core.GlobalAccess.TheMaterialManager.FontsTexture, _barSprite.screenRegion, _barSprite.textureRegion, SHADED_COLOR, 0f, Vector2.Zero, SpriteEffects.None, 0f);
        }

        protected void DrawWebsite()
        {
            _website.Draw();
        }

        protected void DrawButtons()
        {
            if (_aButtonText != null)
            {
                // The A and B prompts sit at fixed offsets from the safe frame's bottom-right
                // corner, with different alignments.
                ButtonLabelHelper.DrawButton(eButtonType.AButton, _aButtonText, A_BUTTON_POSITION, eTextAlignment.LowerRight, Color.White);
            }

            if (_bButtonText != null)
            {
                ButtonLabelHelper.DrawButton(eButtonType.BButton, _bButtonText, B_BUTTON_POSITION, eTextAlignment.Lower, Color.White);
            }
        }
	}
}
