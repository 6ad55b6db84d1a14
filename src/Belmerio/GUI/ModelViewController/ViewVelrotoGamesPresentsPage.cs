namespace Belmerio.GUI.ModelViewController
{
    #region Using Directives

    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// This class is responsible for the Velroto Games presents screen logo.
    /// </summary>
    public class ViewVelrotoGamesPresentsPage : ViewBasePage
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewVelrotoGamesPresentsPage"/> class.
        /// </summary>
        public ViewVelrotoGamesPresentsPage()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used to initialize the Velroto Games presents screen.
        /// </summary>
        /// <param name="game">
        /// The <see cref="Game"/>.
        /// </param>
        public void Initialize(Game game)
        {
            // A null A and B button text is passed because this intro screen shows no button
            // prompts.
            base.Initialize(null, null);

            this._menuTextureSpriteBatch = new GUI_SpriteSheetBatch(
                game.GraphicsDevice,
                GlobalAccess.TheStewContentManager,
                eSpriteMaterial.Menu01);

            // The text is measured so it can be centred on the screen; GUIDimensions.CENTER_X and
            // GUIDimensions.CENTER_Y are the screen's horizontal and vertical centre.
            var byTextSize = GlobalAccess.TheFontManager.Get(eFont.Intermission).MeasureString(
                LocalizationHelper.GetStringBuilder(eTextTag.PageVelrotoGamesBy));

            // With the offset at -32 this places the "by" line above centre: for text
            // 20 high, y = 360 - (20 - 4 + 32) = 312.
            this._velrotoGamesByPosition = new Vector2(GUIDimensions.CENTER_X - (byTextSize.X / 2), GUIDimensions.CENTER_Y - (byTextSize.Y - 4 - ViewVelrotoGamesPresentsPage.VELROTO_PRESENTS_VERTICAL_OFFSET));

            // The "Velroto Games" line is measured separately because its localized width differs from
            // the first line.
            var velrotoGamesTextSize = GlobalAccess.TheFontManager.Get(eFont.Intermission).MeasureString(
                LocalizationHelper.GetStringBuilder(eTextTag.PageVelrotoGames));

            // With the offset at -32 this line sits at y = 328, so it is still drawn below the
            // first line but shares the same negative offset.
            this._velrotoGamesPosition = new Vector2(GUIDimensions.CENTER_X - (velrotoGamesTextSize.X / 2), GUIDimensions.CENTER_Y + ViewVelrotoGamesPresentsPage.VELROTO_PRESENTS_VERTICAL_OFFSET);
        }

        /// <summary>
        /// Used to update the Velroto Games presents screen.
        /// </summary>
        /// <param name="timeElasped">
        /// The time elapsed.
        /// </param>
        public void Update(float timeElasped)
        {
        }

        /// <summary>
        /// Used to draw the Velroto Games presents screen.
        /// </summary>
        /// <param name="guiLightManager">
        /// The <see cref="IGUI_LightManagerInterface"/>.
        /// </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Draw in the fast text pass
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            // The shaded title area goes in the fast text pass, which is begun and ended before
            // the normal text pass starts.
            this.DrawShadedTitleArea();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // Draw the text in the normal text pass
            FontManager.TheTextSpriteBatch.Begin();
            // The title sprite is drawn inside the text pass so it shares that batch's lights and
            // state with the gold text.
            FontManager.TheTextSpriteBatch.Draw(this._titleSprite, ViewBasePage._titleColor);

            FontManager.TheTextSpriteBatch.DrawText(
                LocalizationHelper.GetStringBuilder(eTextTag.PageVelrotoGamesBy), 
                eFont.Intermission,
                this._velrotoGamesByPosition,
                GUIHelper.GOLD_TEXT_COLOR);

            FontManager.TheTextSpriteBatch.DrawText(
                LocalizationHelper.GetStringBuilder(eTextTag.PageVelrotoGames), 
                eFont.Intermission,
                this._velrotoGamesPosition,
                GUIHelper.GOLD_TEXT_COLOR);

            // The text batch must be ended here, before its lights are copied to the logo batch
            // below.
            FontManager.TheTextSpriteBatch.End();

            // Draw the logos.
            this._menuTextureSpriteBatch.Light1 = FontManager.TheTextSpriteBatch.Light1;
            // The logo batch takes the text batch's three lights so the logos are lit the same way
            // as the title text.
            this._menuTextureSpriteBatch.Light2 = FontManager.TheTextSpriteBatch.Light2;
            this._menuTextureSpriteBatch.Light3 = FontManager.TheTextSpriteBatch.Light3;
            // The logos go in their own batch because they come from the menu sprite sheet, not
            // from the font textures.
            this._menuTextureSpriteBatch.Begin();
            this._menuTextureSpriteBatch.Draw(this._creativeUK_Sprite, ViewBasePage._titleColor);
            this._menuTextureSpriteBatch.Draw(this._commissarSprite, ViewBasePage._titleColor);
            this._menuTextureSpriteBatch.Draw(this._bepuSprite, ViewBasePage._titleColor);
            this._menuTextureSpriteBatch.End();
        }

        #endregion

        #region Fields

        /// <summary>
        /// The velroto presents vertical offset.
        /// </summary>
        private static int VELROTO_PRESENTS_VERTICAL_OFFSET = -32;

        /// <summary>
        /// The creative UK texture region.
        /// </summary>
        private static readonly Rectangle CREATIVE_UK_TEXTURE_REGION = new Rectangle(896, 64, 128, 144);

        /// <summary>
        /// The creative UK screen region.
        /// </summary>
        private static readonly Rectangle CREATIVE_UK_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Left + 8, GUIDimensions.SAFE_FRAME.Bottom - 144, 128, 144);

        /// <summary>
        /// The commissar texture region.
        /// </summary>
        private static readonly Rectangle COMMISSAR_TEXTURE_REGION = new Rectangle(640, 64, 224, 256);

        /// <summary>
        /// The commissar screen region.
        /// </summary>
        private static readonly Rectangle COMMISSAR_SCREEN_REGION = new Rectangle(528, GUIDimensions.SAFE_FRAME.Bottom - 192, 224, 256);

        /// <summary>
        /// The bepu texture region.
        /// </summary>
        private static readonly Rectangle BEPU_TEXTURE_REGION = new Rectangle(880, 208, 144, 96);

        /// <summary>
        /// The bepu screen region.
        /// </summary>
        private static readonly Rectangle BEPU_SCREEN_REGION = new Rectangle(
            GUIDimensions.SAFE_FRAME.Right - 144, 
            GUIDimensions.SAFE_FRAME.Bottom - 106, 
            144, 
            96);

        /// <summary>
        /// The <see cref="RegionedSprite"/> for the creative UK logo.
        /// </summary>
        private readonly RegionedSprite _creativeUK_Sprite = new RegionedSprite(CREATIVE_UK_TEXTURE_REGION, CREATIVE_UK_SCREEN_REGION);

        /// <summary>
        /// The <see cref="RegionedSprite"/> for the commissar logo.
        /// </summary>
        private readonly RegionedSprite _commissarSprite = new RegionedSprite(COMMISSAR_TEXTURE_REGION, COMMISSAR_SCREEN_REGION);

        /// <summary>
        /// The <see cref="RegionedSprite"/> for the bepu logo.
        /// </summary>
        private readonly RegionedSprite _bepuSprite = new RegionedSprite(BEPU_TEXTURE_REGION, BEPU_SCREEN_REGION);

        /// <summary>
        /// The position for the 'velroto games' text.
        /// </summary>
        private Vector2 _velrotoGamesByPosition;

        /// <summary>
        /// The position for the 'presents' text.
        /// </summary>
        private Vector2 _velrotoGamesPosition;

        /// <summary>
        /// The sprite batch for the logos.
        /// </summary>
        private GUI_SpriteSheetBatch _menuTextureSpriteBatch;

        #endregion
    }
}
