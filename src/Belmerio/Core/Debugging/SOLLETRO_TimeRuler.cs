using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Draws the marks set for the current frame as coloured bars along a ruler one target frame
    /// (1/60 s) wide; a bar running past the right edge means the frame is over budget. Registered
    /// as a service so the profiler manager and the dev menu can find it.
    /// </summary>
    public class SOLLETRO_TimeRuler : DrawableGameComponent
    {
        private const int MAXIMUM_BARS = 8;
        private const int MAXIMUM_MARKS = 64;
        private const int BAR_HEIGHT = 8;
        private const int BAR_PADDING = 2;

        private struct Mark
        {
            public int BarIndex;
            public string Name;
            public Color Color;
            public double StartMilliseconds;
            public double EndMilliseconds;
        }

        /// <summary>
        /// Fixed storage, so setting marks every frame creates no garbage; marks past the capacity
        /// are dropped.
        /// </summary>
        private readonly Mark[] _marks = new Mark[MAXIMUM_MARKS];
        private int _markCount;
        private SOLLETRO_DebugManager _debugManager;
        private Rectangle _rectangle;

        public SOLLETRO_TimeRuler(Game game)
            : base(game)
        {
            Game.Services.AddService(typeof(SOLLETRO_TimeRuler), this);
        }

        protected override void LoadContent()
        {
            // Draws with the debug manager's sprite batch and white texture.
            _debugManager = (SOLLETRO_DebugManager)Game.Services.GetService(typeof(SOLLETRO_DebugManager));

            base.LoadContent();
        }

        /// <summary>
        /// Clears the marks of the previous frame.
        /// </summary>
        public void StartFrame()
        {
            _markCount = 0;
        }

        /// <summary>
        /// Sets a mark on the given bar, spanning startMilliseconds to endMilliseconds from the
        /// start of the frame.
        /// </summary>
        public void SetMark(int barIndex, string name, Color color, double startMilliseconds, double endMilliseconds)
        {
            if (_markCount >= MAXIMUM_MARKS)
            {
                return;
            }

            _marks[_markCount].BarIndex = barIndex;
            _marks[_markCount].Name = name;
            _marks[_markCount].Color = color;
            _marks[_markCount].StartMilliseconds = startMilliseconds;
            _marks[_markCount].EndMilliseconds = endMilliseconds;
            _markCount++;
        }

        public override void Draw(GameTime gameTime)
        {
            if (_debugManager != null && _debugManager.SpriteBatch != null)
            {
                PIXHelper.BeginEvent("SOLLETRO_TimeRuler.Draw()");
                SpriteBatch spriteBatch = _debugManager.SpriteBatch;
                Texture2D texture = _debugManager.WhiteTexture;

                // The ruler sits along the bottom of the safe frame, one row per bar.
                int width = GUIDimensions.SAFE_FRAME.Width;
                int height = MAXIMUM_BARS * (BAR_HEIGHT + BAR_PADDING) + BAR_PADDING;
                int left = GUIDimensions.SAFE_FRAME.Left;
                int top = GUIDimensions.SAFE_FRAME.Bottom - height;
                double pixelsPerMillisecond = width / Profiler.TARGET_FRAME_TIME;

                spriteBatch.Begin();

                _rectangle = new Rectangle(left, top, width, height);
                spriteBatch.Draw(texture, _rectangle, new Color(0, 0, 0, 128));

                for (int i = 0; i < _markCount; i++)
                {
                    int barIndex = MathHelper.Clamp(_marks[i].BarIndex, 0, MAXIMUM_BARS - 1);
                    int x = (int)(_marks[i].StartMilliseconds * pixelsPerMillisecond);
                    int right = (int)(_marks[i].EndMilliseconds * pixelsPerMillisecond);
                    _rectangle = new Rectangle(left + x, top + BAR_PADDING + barIndex * (BAR_HEIGHT + BAR_PADDING), MathHelper.Max(right - x, 1), BAR_HEIGHT);
                    spriteBatch.Draw(texture, _rectangle, _marks[i].Color);
                }

                // A tick at each quarter of the frame.
                for (int i = 1; i < 4; i++)
                {
                    _rectangle = new Rectangle(left + width * i / 4, top, 1, height);
                    spriteBatch.Draw(texture, _rectangle, Color.Gray);
                }

                spriteBatch.End();
                PIXHelper.EndEvent();
            }

            base.Draw(gameTime);
        }
    }
}
