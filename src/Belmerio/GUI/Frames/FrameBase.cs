/*
 * Builds a rectangular frame from a GUI texture as nine RegionedSprite pieces: four corners, four
 * edge beams between them and an inside fill, each pairing a source rectangle on the texture with
 * a screen rectangle. Setup stores the frame's position, size and tint, resets the sizing
 * defaults, lets the subclass adjust them, and then derives every piece from x, y, width, height,
 * textureOffset and the two corner sizes. Draw tints all pieces with the stored colour, scaling
 * only its alpha by the opacity, and skips the fill when hasBackground is false. The sprite fields
 * stay unassigned until Setup has run, so Setup must be called before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.Frames
    {
    public abstract class FrameBase
        {
        #region properties
        private const float FRAME_LAYER_DEPTH = 1;

        private const float GUI_TEXTURE_WIDTH = 512;

        private const float GUI_TEXTURE_HEIGHT = 512;

        private const float CORNER_SECTIONS = 8;

        /// <summary>
        /// Every Setup call replaces this value with its color argument.
        /// </summary>
        private Color color = new Color(0.94f, 1f, 0.88f, 0.6f);

        /// <summary>
        /// Only Draw reads this flag; the background sprite is built whether it is true or false.
        /// </summary>
        protected bool hasBackground = true;

        /// <summary>
        /// Top-left texel of the 2x2 block of corner cells that every piece, beams and fill
        /// included, takes its source from.
        /// </summary>
        protected Vector2 textureOffset;

        /// <summary>
        /// Size of one corner cell in texels; it is also the step from the left column to the right
        /// column and from the upper row to the lower row of the block.
        /// </summary>
        protected Vector2 cornerSizeOnTexture;

        /// <summary>
        /// Drawn size of each corner, and therefore the thickness of every beam and the inset of
        /// the background from the frame's outer edge.
        /// </summary>
        protected Vector2 cornerSizeOnScreen;

        private int x;

        private int y;

        private int width;

        private int height;

        private RegionedSprite UpperLeftCorner;

        private RegionedSprite UpperRightCorner;

        private RegionedSprite LowerRightCorner;

        private RegionedSprite LowerLeftCorner;

        private RegionedSprite UpperBeam;

        private RegionedSprite RightBeam;

        private RegionedSprite LowerBeam;

        private RegionedSprite LeftBeam;

        private RegionedSprite Background;

        public int X => x;

        public int Y => y;

        public int Width => width;

        public int Height => height;
        #endregion
        #region lifecycle
        /// <summary>
        /// Order matters: PreSetup restores the defaults, then the subclass overrides them, and
        /// only after that are the sprites built from the sizes.
        /// </summary>
        public void Setup(int x, int y, int width, int height, Color color, Texture2D guiTexture)
            {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.color = color;
            PreSetup();
            SetupAppropriatelyToType();
            SetupCorners(guiTexture);
            SetupBeams(guiTexture);
            SetupBackground(guiTexture);
            }

        /// <summary>
        /// Subclasses change textureOffset, the corner sizes or hasBackground here; values left
        /// alone keep the PreSetup defaults.
        /// </summary>
        protected abstract void SetupAppropriatelyToType();

        public void Draw(SpriteBatch spriteBatch, float unitOpacity)
            {
            // Color is a struct, so this copy lets the alpha change without touching the stored
            // colour between calls.
            var colorWithOpacity = color;
            // Only alpha is scaled; unitOpacity outside 0..1 is clamped, so e.g. an alpha of 153
            // at opacity 0.5 becomes 76.
            colorWithOpacity.A = (byte)(color.A * MathHelper.Clamp(unitOpacity, 0f, 1f));
            // All pieces get the same tinted colour, so the whole frame fades together.
            DrawCorners(spriteBatch, colorWithOpacity);
            DrawBeams(spriteBatch, colorWithOpacity);
            if (hasBackground)
                {
                DrawBackground(spriteBatch, colorWithOpacity);
                }
            }

        private void PreSetup()
            {
            textureOffset = Vector2.Zero;
            // Square corner cells by default; their drawn size at the next line is set separately,
            // so texture and screen sizes can differ.
            cornerSizeOnTexture = new Vector2(FrameDimensions.CORNER_SIZE, FrameDimensions.CORNER_SIZE);
            cornerSizeOnScreen = new Vector2(64, 64);
            // Resetting hasBackground here stops a value set by an earlier Setup from carrying
            // over.
            hasBackground = true;
            }

        /// <summary>
        /// The corners come from a 2x2 block on the texture starting at textureOffset: left and
        /// right columns, upper and lower rows.
        /// </summary>
        private void SetupCorners(Texture2D guiTexture)
            {
            // upper left corner
            Rectangle subregion = new Rectangle((int)textureOffset.X, (int)textureOffset.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            // The upper-left corner starts at the frame's own x and y, which is the anchor for
            // every other piece.
            Rectangle region = new Rectangle(x, y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            UpperLeftCorner = new RegionedSprite(subregion, region, guiTexture);
            // upper right corner
            subregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            // Right and lower corners are placed inward from the far edges, so width and height
            // must be at least twice the on-screen corner size or the corners overlap.
            region = new Rectangle(x + width - (int)cornerSizeOnScreen.X, y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            // E.g. x 100 and width 300 with 64-pixel corners put this corner at x 336, so it ends
            // exactly at 400.
            UpperRightCorner = new RegionedSprite(subregion, region, guiTexture);
            // lower right corner
            subregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            // Offset from both the right and the bottom edge, using the same inward placement as
            // the other far corners.
            region = new Rectangle(x + width - (int)cornerSizeOnScreen.X, y + height - (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            LowerRightCorner = new RegionedSprite(subregion, region, guiTexture);
            // lower left corner
            subregion = new Rectangle((int)textureOffset.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            // Left column on screen, lower row both on screen and on the texture.
            region = new Rectangle(x, y + height - (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            LowerLeftCorner = new RegionedSprite(subregion, region, guiTexture);
            }

        /// <summary>
        /// Each beam's source is a zero-thickness line on the shared edge between two corner cells,
        /// so stretching it along the beam repeats that edge's texels.
        /// </summary>
        private void SetupBeams(Texture2D guiTexture)
            {
            // texture subregions
            int ZEROED = 0;
            // Zero-width column on the boundary between the two upper corner cells, spanning the
            // full corner height.
            Rectangle horizontalTextureSubregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y, ZEROED, (int)cornerSizeOnTexture.Y);
            // Zero-height row on the boundary between the two right-hand corner cells, spanning
            // the full corner width.
            Rectangle verticalTextureSubregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, ZEROED);
            // screen subregions
            // upper beam
            int beamWidth = width - (int)cornerSizeOnScreen.X * 2;
            int beamHeight = (int)cornerSizeOnScreen.Y;
            Rectangle beamSubregion = new Rectangle(x + (int)cornerSizeOnScreen.X, y, beamWidth, beamHeight);
            UpperBeam = new RegionedSprite(horizontalTextureSubregion, beamSubregion, guiTexture);
            // right beam
            beamWidth = (int)cornerSizeOnScreen.X;
            // Same arithmetic vertically; e.g. height 200 with 64-pixel corners leaves a 72-pixel
            // beam between the right corners.
            beamHeight = height - (int)cornerSizeOnScreen.Y * 2;
            beamSubregion = new Rectangle(x + width - (int)cornerSizeOnScreen.X, y + (int)cornerSizeOnScreen.Y, beamWidth, beamHeight);
            RightBeam = new RegionedSprite(verticalTextureSubregion, beamSubregion, guiTexture);
            //  lower beam
            horizontalTextureSubregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, ZEROED, (int)cornerSizeOnTexture.Y);
            beamWidth = width - (int)cornerSizeOnScreen.X * 2;
            beamHeight = (int)cornerSizeOnScreen.Y;
            beamSubregion = new Rectangle(x + (int)cornerSizeOnScreen.X, y + height - (int)cornerSizeOnScreen.Y, beamWidth, beamHeight);
            LowerBeam = new RegionedSprite(horizontalTextureSubregion, beamSubregion, guiTexture);
            //  left beam
            verticalTextureSubregion = new Rectangle((int)textureOffset.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, ZEROED);
            beamWidth = (int)cornerSizeOnScreen.X;
            beamHeight = height - (int)cornerSizeOnScreen.Y * 2;
            beamSubregion = new Rectangle(x, y + (int)cornerSizeOnScreen.Y, beamWidth, beamHeight);
            LeftBeam = new RegionedSprite(verticalTextureSubregion, beamSubregion, guiTexture);
            }

        /// <summary>
        /// The fill covers the area bounded by the four beams, taken from the point where all four
        /// corner cells meet.
        /// </summary>
        private void SetupBackground(Texture2D guiTexture)
            {
            // texture subregions
            int ZEROED = 0;
            // A zero-size source rectangle makes the background one texel stretched over the whole
            // inside area.
            Rectangle backgroundTextureSubregion = new Rectangle((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, ZEROED, ZEROED);
            // screen subregions
            int width = this.width - (int)cornerSizeOnScreen.X * 2;
            int height = this.height - (int)cornerSizeOnScreen.Y * 2;
            Rectangle screenSubregion = new Rectangle(x + (int)cornerSizeOnScreen.X, y + (int)cornerSizeOnScreen.Y, width, height);
            Background = new RegionedSprite(backgroundTextureSubregion, screenSubregion, guiTexture);
            }

        /// <summary>
        /// Draws the four corners that SetupCorners built.
        /// </summary>
        private void DrawCorners(SpriteBatch spriteBatch, Color colorWithOpacity)
            {
            this.UpperLeftCorner.Draw(spriteBatch, colorWithOpacity);
            this.UpperRightCorner.Draw(spriteBatch, colorWithOpacity);
            this.LowerRightCorner.Draw(spriteBatch, colorWithOpacity);
            this.LowerLeftCorner.Draw(spriteBatch, colorWithOpacity);
            }

        /// <summary>
        /// Draws the four beams that fill the gaps between the corners.
        /// </summary>
        private void DrawBeams(SpriteBatch spriteBatch, Color colorWithOpacity)
            {
            this.UpperBeam.Draw(spriteBatch, colorWithOpacity);
            this.RightBeam.Draw(spriteBatch, colorWithOpacity);
            this.LowerBeam.Draw(spriteBatch, colorWithOpacity);
            this.LeftBeam.Draw(spriteBatch, colorWithOpacity);
            }

        /// <summary>
        /// Called from Draw only while hasBackground is true.
        /// </summary>
        private void DrawBackground(SpriteBatch spriteBatch, Color colorWithOpacity)
            {
            this.Background.Draw(spriteBatch, colorWithOpacity);
            }
        #endregion
        }
    }
