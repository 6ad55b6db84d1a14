namespace Belmerio.GUI.DisplayBoxes
{
    #region Using Directives

    using Belmerio.Engine.Graphics;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// This class represents a slide box.
    /// </summary>
    public class SlideBox : DisplayBox
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the type of the slide box.
        /// </summary>
        public eSlideBoxType Type { get; set; }

        /// <summary>
        /// Gets or sets the condition on which to remove the slide box.
        /// </summary>
        public string RemoveOn { get; set; }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Used to initialize the slide box from the <see cref="SlideBoxContent"/>.
        /// </summary>
        /// <param name="slideBoxContent">
        /// The slide box content.
        /// </param>
        /// <param name="game">
        /// The <see cref="Game"/>.
        /// </param>
        public void Initialize(SlideBoxContent slideBoxContent, Game game)
        {
            this.Type = slideBoxContent.Type;
            this.RemoveOn = slideBoxContent.RemoveOn;

            this._game = game;
            // The texture is fetched even when the type turns out to be invalid, because the type
            // check comes afterwards.
            this._guiTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUI_01].DiffuseMap;

            // Only CommissarReport and SquadInventory slide boxes are accepted; any other type throws, after the
            // fields above have already been set.
            if (this.Type != eSlideBoxType.CommissarReport && this.Type != eSlideBoxType.SquadInventory)
            {
                throw new System.InvalidOperationException("Unknown eSlideBoxType - Don't know what sort of slide this is!");
            }
        }

        /// <summary>
        /// Used to update the slide box.
        /// </summary>
        /// <param name="timeElapsed">
        /// The time elapsed.
        /// </param>
        public override void Update(float timeElapsed)
        {
        }

        /// <summary>
        /// Used to draw the sprites.
        /// </summary>
        /// <param name="spriteBatch">
        /// The <see cref="SpriteBatch"/>.
        /// </param>
        public override void DrawSprites(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Used to draw the GUI.
        /// </summary>
        /// <param name="guiLightManager">
        /// The <see cref="IGUI_LightManagerInterface"/>.
        /// </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
        }

        #endregion
    }
}
