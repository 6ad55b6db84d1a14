/*
 * Collects per-frame debug text into a fixed pool of static line buffers, which any code can fill
 * through RequestNewLine and LastLine. Draw renders every requested line top to bottom from a
 * fixed screen position and then empties them for the next frame.
 */
namespace Belmerio.Engine.Graphics
{
    using Core;
    using Core.Debugging;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Text;

    public class SOLLETRO_DebugText : DrawableGameComponent
    {
        private const int MAXIMUM_LINES = 0x20;
        private const int MAXIMUM_LINE_LENGTH = 0x80;
        private const int DOUBLE_MAXIMUM_LENGTH = 0x100;
        /// <summary>
        /// Static, so all instances and all callers share the same 32 lines; each constructor call
        /// replaces every buffer.
        /// </summary>
        private static readonly StringBuilder[] _stringBuilders = new StringBuilder[MAXIMUM_LINES];
        private readonly Vector2 POSITION = new Vector2(64f, 0x1c);
        private readonly Color IN_GAME_COLOR = new Color(1f, 0.8f, 0f, 0.7f);
        private readonly Color EDITOR_COLOR = new Color(1f, 0.8f, 0f, 0.7f);
        private readonly Color FRONT_END_COLOR = new Color(1f, 0.8f, 0f, 0.7f);
        private SpriteFont _spriteFont;
        private static int _currentLine;

        public SOLLETRO_DebugText(Game game) : base(game)
        {
            for (int i = 0; i < MAXIMUM_LINES; i++)
            {
                // Capacity and maximum capacity are both 256, so appending past 256 characters on
                // one line makes the StringBuilder throw.
                _stringBuilders[i] = new StringBuilder(DOUBLE_MAXIMUM_LENGTH, DOUBLE_MAXIMUM_LENGTH);
            }
        }

        protected override void LoadContent()
        {
            this._spriteFont = GlobalAccess.TheFontManager.Get(eFont.Debug);
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            PIXHelper.BeginEvent("SOLLETRO_DebugText.Draw()");
            GarbageTracer.Begin(Garbage.Debugging);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            Color textColor = this.GetTextColor(Context.Current);
            Vector2 position = this.POSITION;
            // Each line is cleared right after it is drawn, so text must be written again every
            // frame.
            for (int i = 0; i < _currentLine; i++)
            {
                GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(this._spriteFont, _stringBuilders[i], position, textColor);
                position.Y += this._spriteFont.LineSpacing;
                _stringBuilders[i].Length = 0;
            }
            _currentLine = 0;
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
            GarbageTracer.End();
            base.Draw(gameTime);
            PIXHelper.EndEvent();
        }

        /// <summary>
        /// When all 32 lines are taken, every line is wiped and numbering restarts at 0, so earlier
        /// text from that frame is lost.
        /// </summary>
        public static StringBuilder RequestNewLine()
        {
            if (_currentLine >= MAXIMUM_LINES)
            {
                FlushAll();
            }
            LastLine = _stringBuilders[_currentLine];
            return _stringBuilders[_currentLine++];
        }

        private static void FlushAll()
        {
            for (int i = 0; i < MAXIMUM_LINES; i++)
            {
                _stringBuilders[i].Length = 0;
            }
            _currentLine = 0;
        }

        /// <summary>
        /// Any context other than the three listed falls back to white.
        /// </summary>
        private Color GetTextColor(eContext context)
        {
            switch (context)
            {
                case eContext.GAMEPLAY:
                    return this.IN_GAME_COLOR;

                case eContext.EDITOR:
                    return this.EDITOR_COLOR;

                case eContext.FRONT_END:
                    return this.FRONT_END_COLOR;
            }
            return Color.White;
        }

        public static StringBuilder LastLine { get; private set; }
    }
}
