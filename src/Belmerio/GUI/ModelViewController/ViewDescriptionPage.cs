namespace Belmerio.GUI.ModelViewController
{
    #region Using Directives

    using System.Text;

    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// This class represents the description page.
    /// </summary>
    public class ViewDescriptionPage : ViewBasePage
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescriptionPage"/> class.
        /// </summary>
        public ViewDescriptionPage()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the description page.
        /// </summary>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <param name="aButtonText">
        /// The A button text.
        /// </param>
        /// <param name="bButtonText">
        /// The B button text.
        /// </param>
        public void Initialize(eTextTag description, Vector2 position, StringBuilder aButtonText, StringBuilder bButtonText)
        {
            // The base page keeps the A and B button texts for DrawButtons to draw.
            base.Initialize(aButtonText, bButtonText);

            // The description is always set in the italic body font and the page's main colour,
            // whatever tag is passed.
            this._description.Setup(description, position, eFont.Labels, MAIN_COLOR);
        }

        /// <summary>
        /// Used to draw to the screen.
        /// </summary>
        /// <param name="guiLightManager">
        /// The <see cref="IGUI_LightManagerInterface"/>.
        /// </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Shaded areas are drawn first in the fast pass so the description, website and
            // buttons are layered on top of them.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            this.DrawShadedAreas();
            this._description.Draw();
            this.DrawWebsite();
            this.DrawButtons();

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // The title is drawn in the separate normal text pass, after the fast pass has ended.
            FontManager.TheTextSpriteBatch.Begin();
            this.DrawTitle();
            FontManager.TheTextSpriteBatch.End();
        }

        #endregion

        #region Fields

        /// <summary>
        /// The description label.
        /// </summary>
        private readonly Label _description = new Label();

        #endregion
    }
}
