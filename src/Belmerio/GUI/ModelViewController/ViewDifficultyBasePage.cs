using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// This base class describes a Model View Controller View that displays the description of a game difficulty level. 
    /// </summary>
    public abstract class ViewDifficultyBasePage : ViewBasePage
    {
        #region Fields

        /// <summary>
        /// Portrait cell size on the sprite sheet; only X is overwritten per difficulty, so every
        /// portrait must be 160 by 192 and start at Y 320.
        /// </summary>
        private static readonly Rectangle PORTRAIT_TEXTURE_REGION = new Rectangle(384, 320, 160, 192);
        private static readonly Rectangle PORTRAIT_SCREEN_REGION = new Rectangle(816, 236, 160, 192);
        private static readonly Rectangle DIFFICULTY_BACKGROUND_SCREEN_REGION = new Rectangle(618, 426, 558, 185);

        protected readonly Vector2 RECOMMENDATION_POSITION = new Vector2(644, 556);

        protected readonly Label _description = new Label();
        protected readonly Label _recommendation = new Label();

        private GUI_SpriteSheetBatch _portraitSpriteBatch = null;
        private RegionedSprite _portraitSprite = new RegionedSprite(PORTRAIT_TEXTURE_REGION, PORTRAIT_SCREEN_REGION);

        #endregion

        #region Methods

        /// <summary>
        /// Draws the page to the screen.
        /// </summary>
        /// <param name="guiLightManager"> Provides access to the lighting for the GUI environment. </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Three separate passes in this order: fast text and buttons, then the lit portrait
            // batch, then the title on the regular text batch. Each batch must be ended before the
            // next begins.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            DrawShadedAreas();
            _description.Draw();
            _recommendation.Draw();
            DrawWebsite();
            DrawButtons();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            DrawPortrait(guiLightManager);

            FontManager.TheTextSpriteBatch.Begin();
            DrawTitle();
            FontManager.TheTextSpriteBatch.End();
        }

        /// <summary>
        /// Initializes the page's child elements.
        /// </summary>
        protected void Initialize(Game game, int portraitSpriteTextureX)
        {
            base.Initialize(LocalizationHelper.GetStringBuilder(eTextTag.ButtonSelect),
                               LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack));
            _backgroundSprite.screenRegion = DIFFICULTY_BACKGROUND_SCREEN_REGION;
            // Each page creates its own portrait batch from the game's graphics device, so
            // Initialize must run before the first DrawGUI.
            _portraitSpriteBatch = new GUI_SpriteSheetBatch(game.GraphicsDevice, GlobalAccess.TheStewContentManager, eSpriteMaterial.Menu01);
            _portraitSprite.textureRegion.X = portraitSpriteTextureX;
        }

        /// <summary>
        /// Draws the portrait for the difficulty.
        /// </summary>
        /// <param name="guiLightManager"> Provides access to the lighting for the GUI environment. </param>
        protected void DrawPortrait(IGUI_LightManagerInterface guiLightManager)
        {
            // The lit portrait expects at least three GUI lights; indices 0 to 2 are read on every
            // draw.
            _portraitSpriteBatch.Light1 = guiLightManager.Lights[0];
            _portraitSpriteBatch.Light2 = guiLightManager.Lights[1];
            _portraitSpriteBatch.Light3 = guiLightManager.Lights[2];

            _portraitSpriteBatch.Begin();
            _portraitSpriteBatch.Draw(_portraitSprite, Color.White);
            _portraitSpriteBatch.End();
        }

        #endregion
    }
}
