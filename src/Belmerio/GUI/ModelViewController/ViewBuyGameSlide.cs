using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// Displays an individual buy game slideshow slide. 
    /// </summary>
    public class ViewBuyGameSlide
    {
        #region Fields

        private static readonly Rectangle IMAGE_TEXTURE_REGION = new Rectangle(576, 0, 288, 210);
        private static readonly Rectangle IMAGE_SCREEN_REGION = new Rectangle(772, 236, 288, 208);
        /// <summary>
        /// Title and description positions are centre points; the constructor shifts X left by half
        /// the measured text width.
        /// </summary>
        private readonly Vector2 TITLE_CENTER_POSITION = new Vector2(916, 448);
        private readonly Vector2 DESCRIPTION_CENTER_POSITION = new Vector2(916, 486);


        private readonly GUI_SpriteSheetBatch _imageSpriteBatch = null;
        /// <summary>
        /// This initial sprite is replaced in the constructor by one using the slide's own texture
        /// region.
        /// </summary>
        private readonly RegionedSprite _imageSprite = new RegionedSprite(IMAGE_TEXTURE_REGION, IMAGE_SCREEN_REGION);
        private readonly eTextTag _title;
        private readonly Vector2 _titlePosition;
        private readonly eTextTag _description;
        private readonly Vector2 _descriptionPosition;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"> The game to which this slide belongs. </param>
        /// <param name="slideTextureRegion"> The region of the sprite sheet that contains this slide. </param>
        /// <param name="title"> Title of this slide. </param>
        /// <param name="description"> Description of this slide. </param>
        public ViewBuyGameSlide(Game game, Rectangle slideTextureRegion, eTextTag title, eTextTag description)
        {
            // Each slide owns a lit batch on the buy-game sheet, created from the game's graphics
            // device.
            _imageSpriteBatch = new GUI_SpriteSheetBatch(game.GraphicsDevice, GlobalAccess.TheStewContentManager, eSpriteMaterial.Menu01);
            _imageSprite = new RegionedSprite(slideTextureRegion, IMAGE_SCREEN_REGION);

            _title = title;
            // Text is measured once at construction with the same fonts used for drawing; a
            // language change after construction leaves the centring based on the old text.
            var titleSize = GlobalAccess.TheFontManager.Get(eFont.Labels).MeasureString(LocalizationHelper.GetStringBuilder(title));
            _titlePosition = TITLE_CENTER_POSITION;
            // Centring example: a 200 pixel wide title starts at X 816 so its middle lands on 916.
            _titlePosition.X -= titleSize.X / 2;

            _description = description;
            var descriptionSize = GlobalAccess.TheFontManager.Get(eFont.Small).MeasureString(LocalizationHelper.GetStringBuilder(description));
            _descriptionPosition = DESCRIPTION_CENTER_POSITION;
            _descriptionPosition.X -= descriptionSize.X / 2;
        }

        /// <summary>
        /// Draws the slide's image.
        /// </summary>
        /// <param name="guiLightManager"> Provides access to the lighting for the GUI environment. </param>
        /// <param name="opacity"> Opacity of the slide. </param>
        public void DrawImage(IGUI_LightManagerInterface guiLightManager, float opacity)
        {
            _imageSpriteBatch.Light1 = guiLightManager.Lights[0];
            _imageSpriteBatch.Light2 = guiLightManager.Lights[1];
            _imageSpriteBatch.Light3 = guiLightManager.Lights[2];

            _imageSpriteBatch.Begin();
            // White keeps the image's own colours; only alpha varies with the slide's fade.
            var color = new Color(new Vector4(Color.White.ToVector3(), opacity));
            _imageSpriteBatch.Draw(_imageSprite, color);
            _imageSpriteBatch.End();
        }

        /// <summary>
        /// Draws the slide's description.
        /// </summary>
        /// <param name="opacity"> Opacity of the description text. </param>
        public void DrawDescription(float opacity)
        {
            // DrawDescription does not begin or end the text batch; the caller must have it open.
            Color color;

            var titleColor = GUIHelper.GOLD_TEXT_COLOR;
            color = new Color(new Vector4(titleColor.ToVector3(), opacity));
            FontManager.TheTextSpriteBatch.DrawText(LocalizationHelper.GetStringBuilder(_title), eFont.Labels, _titlePosition, color);

            var silverColor = GUIHelper.SILVER_TEXT_COLOR;
            color = new Color(new Vector4(silverColor.ToVector3(), opacity));
            FontManager.TheTextSpriteBatch.DrawText(LocalizationHelper.GetStringBuilder(_description), eFont.Small, _descriptionPosition, color);
        }
    }
}
