/*
 * Registers itself as a game service when constructed, and starts disabled and hidden so it
 * neither updates nor draws until switched on. Its content loading creates a sprite batch, loads a
 * debug font through the global content manager, and builds a 1x1 white texture that a sprite
 * batch can tint to any color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core.Debugging
{
    public class SOLLETRO_DebugManager : DrawableGameComponent
    {
        public SpriteBatch SpriteBatch { get; private set; }
        public Texture2D WhiteTexture { get; private set; }
        public SpriteFont DebugFont { get; private set; }

        public SOLLETRO_DebugManager(Game game)
            : base(game)
        {
            Game.Services.AddService(typeof(SOLLETRO_DebugManager), this);

            Enabled = false;
            Visible = false;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            DebugFont = GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Debug");

            WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            var textureData = new[] { Color.White };
            WhiteTexture.SetData(textureData);

            base.LoadContent();
        }
    }
}
