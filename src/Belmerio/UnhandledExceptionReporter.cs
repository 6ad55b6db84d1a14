/*
 * Shows a crash screen as a minimal XNA Game. Setup creates the graphics device manager,
 * LoadContent builds a sprite batch and loads the debug font through a fresh content manager, and
 * Draw prints the fixed title and ExceptionText on black. Callers fill ExceptionText, may shorten
 * it with TrimText, then call Run. LoadContent and Draw act only while _handleExceptions is true;
 * the constructor sets it and a subclass can clear it.
 */
using System.Text;
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio
{
    public class UnhandledExceptionReporter : Game
    {
        protected bool _handleExceptions;
        GraphicsDeviceManager _graphicsDeviceManager;
        SpriteBatch _spriteBatch;
        SpriteFont _errorFont;

        readonly StringBuilder TITLE_TEXT = new StringBuilder(
            "Astralis crashed! \n" +
            "    1) We are very SORRY, and hope that this is a rare problem. \n" +
            "    2) Please PHOTOGRAPH this SCREEN with your phone, and e-mail it to \"crash.reports@studio.example\"\n" +
            "    3) We will then FIX this issue, and APOLOGISE to you - Velroto Games.\n" +
            "\n" +
            "Use the 'Guide' button to return to the dashboard.\n");

        readonly Vector2 TITLE_POSITION = new Vector2( GUIDimensions.SAFE_FRAME.X, GUIDimensions.SAFE_FRAME.Y );
        readonly Vector2 EXCEPTION_POSITION = new Vector2( GUIDimensions.SAFE_FRAME.X, 236 - 4 );
        /// <summary>
        /// Filled by the caller before Run, with its capacity reserved up front.
        /// </summary>
        public StringBuilder ExceptionText = new StringBuilder(5760);

        ////////////////////////////////////////////////////////////////////////////
        // Constructor()
        ////////////////////////////////////////////////////////////////////////////
        public UnhandledExceptionReporter()
        {
            _handleExceptions = true;
        }

        /// <summary>
        /// Must be called before Run, since XNA needs a graphics device manager to create the
        /// device.
        /// </summary>
        public void Setup()
        {
            _graphicsDeviceManager = new GraphicsDeviceManager( this )
            {
                PreferredBackBufferWidth = GUIDimensions.WIDTH,
                PreferredBackBufferHeight = GUIDimensions.HEIGHT,
            };
        }

        /// <summary>
        /// Removes every occurrence of each substring, in this order. For "   at
        /// Belmerio.Engine.Audio.Play()", the first pass leaves "  Belmerio.Engine.Audio.Play()"
        /// and the second leaves " Audio.Play()". " Belmerio.Engine." must run before " Belmerio.",
        /// or "Engine." would remain.
        /// </summary>
        public void TrimText()
        {
            ExceptionText.Replace(" at ", "");
            ExceptionText.Replace(" Belmerio.Engine.", "");
            ExceptionText.Replace(" Belmerio.", "");
            ExceptionText.Replace(" Microsoft.Xna.Framework.", "");
        }

        ////////////////////////////////////////////////////////////////////////////
        // LoadContent()
        ////////////////////////////////////////////////////////////////////////////
        protected override void LoadContent()
        {
            if (_handleExceptions)
            {
                _spriteBatch = new SpriteBatch(GraphicsDevice);

                // Replaces the global content manager with a new one bound to this game's
                // services, then loads the font through it.
                GlobalAccess.TheStewContentManager = new StewContentManager(Services, false);
                _errorFont = GlobalAccess.TheStewContentManager.Load<SpriteFont>(@"Fonts\Debug");
            }

            base.LoadContent();
        }

        ////////////////////////////////////////////////////////////////////////////
        // Draw()
        ////////////////////////////////////////////////////////////////////////////
        protected override void Draw(GameTime gameTime)
        {
            if (_handleExceptions)
            {
                GraphicsDevice.Clear(Color.Black);

                _spriteBatch.Begin();
                _spriteBatch.DrawString(_errorFont, TITLE_TEXT, TITLE_POSITION, Color.White);
                _spriteBatch.DrawString(_errorFont, ExceptionText, EXCEPTION_POSITION, GUIHelper.PARAGRAPH_COLOR);
                _spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
