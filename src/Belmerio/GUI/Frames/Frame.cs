/*
 * Builds and draws a nine-piece window frame from one GUI texture: four fixed-size corners, four
 * beams stretched between them and an optional centre fill. Setup stores the rectangle and colour.
 * SetupAppropriatelyToType then picks the texture offset, corner sizes and background flag for the
 * frame type, and the three builder methods turn those values into RegionedSprite
 * source/destination pairs. Setup must run before Draw, because the sprite fields stay null until
 * then. It must run again if the rectangle or type changes, because the sprites keep the
 * rectangles computed at Setup time. Draw only scales the stored colour's alpha and passes the
 * result to every piece.
 */
using System;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.GUI.Frames {

    /// <summary>
    /// This basically handles everyone's outsides, borders and bits in between.
    /// </summary>
    public class Frame {
        #region Properties
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int Width { get { return width; } }
        public int Height { get { return height; } }
        #endregion



        /// <summary>
        /// Order matters here. The rectangle fields are assigned first, and
        /// SetupAppropriatelyToType runs before the sprite builders, because all three builders
        /// read x, y, width, height, textureOffset and the corner sizes. An unknown frameType
        /// throws after the rectangle and colour have already been overwritten, which leaves any
        /// sprites from an earlier Setup in place.
        /// </summary>
        public void Setup(eFrameType frameType, int x, int y, int width, int height, Color color, Texture2D guiTexture) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.frameType = frameType;
            this.color = color;
            SetupAppropriatelyToType();
            SetupCorners(guiTexture);
            SetupBeams(guiTexture);
            SetupBackground(guiTexture);
        }

        public void Draw(SpriteBatch spriteBatch, float unitOpacity) {
            // the usual:
            // tweak colour
            Color colorWithOpacity = color;
            // Only alpha is scaled; RGB stays as given. Example: the initial alpha of 0.6 is
            // stored as about 153, and a unitOpacity of 0.5 gives 0.3 * 255 = 76.5, which the byte
            // cast truncates to 76.
            float originalOpacity = color.A / 255.0f;
            float normalisedFinalOpacity = originalOpacity * unitOpacity;
            colorWithOpacity.A = (byte)(normalisedFinalOpacity * 255);

            // draw the frame
            DrawCorners(spriteBatch, colorWithOpacity);
            DrawBeams(spriteBatch, colorWithOpacity);
            // IconFace clears hasBackground, so only its corners and beams are drawn, although the
            // Background sprite is still built.
            if (hasBackground) {
                DrawBackground(spriteBatch, colorWithOpacity);
            }
        }



        private const float FRAME_LAYER_DEPTH = 1.0f;
        private const float GUI_TEXTURE_WIDTH = 512.0f;
        private const float GUI_TEXTURE_HEIGHT = 512.0f;
        private const float CORNER_SECTIONS = 8.0f;
        
        private int x;
        private int y;
        private int width;
        private int height;
        private Color color = new Color(0.94f, 1.0f, 0.88f, 0.6f);
        /// <summary>
        /// Top-left texel of a 2x2 block of corner tiles on the GUI texture. The tiles to its right
        /// and below are used for the right and lower corners.
        /// </summary>
        private Vector2 textureOffset;
        /// <summary>
        /// Size of one corner tile on the texture. Beams and the background start sampling at
        /// textureOffset plus this size, which is the shared inner point of the four tiles.
        /// </summary>
        private Vector2 cornerSizeOnTexture;
        /// <summary>
        /// Size each corner takes on screen. Beams and background fill the rest of the frame, so
        /// width and height need to be at least twice this value for their sizes to stay
        /// non-negative.
        /// </summary>
        private Vector2 cornerSizeOnScreen;
        private bool hasBackground = true;
        private eFrameType frameType;
        private RegionedSprite UpperLeftCorner;
        private RegionedSprite UpperRightCorner;
        private RegionedSprite LowerRightCorner;
        private RegionedSprite LowerLeftCorner;
        private RegionedSprite UpperBeam;
        private RegionedSprite RightBeam;
        private RegionedSprite LowerBeam;
        private RegionedSprite LeftBeam;
        private RegionedSprite Background;


        /// <summary>
        /// Resets every type-dependent value before the switch: offset (0,0), texture corner
        /// FrameDimensions.CORNER_SIZE, screen corner 64 and background on. This way a repeated
        /// Setup with another type inherits nothing from the previous one, and each case overrides
        /// only what differs.
        /// </summary>
        private void SetupAppropriatelyToType() {
            textureOffset = Vector2.Zero;
            cornerSizeOnTexture = new Vector2 (FrameDimensions.CORNER_SIZE);
            cornerSizeOnScreen = new Vector2 (64.0f);
            hasBackground = true;
            
            switch (frameType) {
                case eFrameType.DialogBoxText:
                    textureOffset = new Vector2 (128.0f, 0.0f);
                    break;
                case eFrameType.DialogBoxFace:
                    textureOffset = new Vector2 (128.0f, 0.0f);
                    break;
                case eFrameType.NarrativeBoxBeam:
                    textureOffset = new Vector2 (256.0f, 0.0f);
                    cornerSizeOnTexture.X = 32.0f;
                    break;
                // Both intermission types share these settings. A zero on-screen corner height
                // collapses the corners and gives the upper and lower beams zero height, so the
                // side beams and the background span the full frame height.
                case eFrameType.IntermissionBoxStartOfMissionBeam:
                case eFrameType.IntermissionBoxNameOfLocationBeam:
                    textureOffset = new Vector2 (984.0f, 176.0f);
                    cornerSizeOnScreen.Y = 0.0f;
                    cornerSizeOnTexture.X = 0.0f;
                    break;
                // Icon frames use a 4-pixel screen corner and no fill, so the border is 4 pixels
                // thick.
                case eFrameType.IconFace:
                    textureOffset = new Vector2 (128.0f, 0.0f);
                    cornerSizeOnScreen = new Vector2 (4.0f);
                    hasBackground = false;
                    break;
                default:
                    throw new InvalidOperationException ("Unknown eFrameType - Don't know what sort of frame to draw?!");
            }
        }
        
        /// <summary>
        /// Maps each tile of the 2x2 corner block to one corner of the frame rectangle. Example
        /// with default sizes and x=100, y=50, width=400, height=200: upper left goes to (100,50),
        /// upper right to (436,50), lower right to (436,186) and lower left to (100,186), each
        /// 64x64.
        /// </summary>
        private void SetupCorners(Texture2D guiTexture) {
            // upper left
            Rectangle sourceRectangle = new Rectangle ((int)textureOffset.X, (int)textureOffset.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            Rectangle destinationRectangle = new Rectangle (x, y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            UpperLeftCorner = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // upper right
            sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            destinationRectangle = new Rectangle (x + width - (int)cornerSizeOnScreen.X, y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            UpperRightCorner = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // lower right
            sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            destinationRectangle = new Rectangle (x + width - (int)cornerSizeOnScreen.X, y + height - (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            LowerRightCorner = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // lower left
            sourceRectangle = new Rectangle ((int)textureOffset.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, (int)cornerSizeOnTexture.Y);
            destinationRectangle = new Rectangle (x, y + height - (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, (int)cornerSizeOnScreen.Y);
            LowerLeftCorner = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);
        }
        
        /// <summary>
        /// Each beam's source starts at the inner point of its neighbouring tiles and has extent
        /// BEAM_DIMENSION_OFF_TEXTURE (0) along the beam's length. Its destination spans the gap
        /// between two corners. Using the example above, the upper beam lands at (164,50) with size
        /// 272x64, and the right beam at (436,114) with size 64x72.
        /// </summary>
        private void SetupBeams(Texture2D guiTexture) {
            Rectangle sourceRectangle;
            Rectangle destinationRectangle;
            const int BEAM_DIMENSION_OFF_TEXTURE = 0;
            int beamDimensionOnScreen;


            // upper
            sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y, BEAM_DIMENSION_OFF_TEXTURE, (int)cornerSizeOnTexture.Y);
            beamDimensionOnScreen = width - ((int)cornerSizeOnScreen.X * 2);
            destinationRectangle = new Rectangle (x + (int)cornerSizeOnScreen.X, y, beamDimensionOnScreen, (int)cornerSizeOnScreen.Y);
            UpperBeam = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // right
            sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, BEAM_DIMENSION_OFF_TEXTURE);
            beamDimensionOnScreen = height - ((int)cornerSizeOnScreen.Y * 2);
            destinationRectangle = new Rectangle (x + width - (int)cornerSizeOnScreen.X, y + (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, beamDimensionOnScreen);
            RightBeam = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // lower
            sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, BEAM_DIMENSION_OFF_TEXTURE, (int)cornerSizeOnTexture.Y);
            beamDimensionOnScreen = width - ((int)cornerSizeOnScreen.X * 2);
            destinationRectangle = new Rectangle (x + (int)cornerSizeOnScreen.X, y + height - (int)cornerSizeOnScreen.Y, beamDimensionOnScreen, (int)cornerSizeOnScreen.Y);
            LowerBeam = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);

            // left
            sourceRectangle = new Rectangle ((int)textureOffset.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, (int)cornerSizeOnTexture.X, BEAM_DIMENSION_OFF_TEXTURE);
            beamDimensionOnScreen = height - ((int)cornerSizeOnScreen.Y * 2);
            destinationRectangle = new Rectangle (x, y + (int)cornerSizeOnScreen.Y, (int)cornerSizeOnScreen.X, beamDimensionOnScreen);
            LeftBeam = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);
        }
        
        /// <summary>
        /// The fill's source is a zero-sized rectangle at the inner point of the corner block, and
        /// its destination is the area inside all four corners. Using the example above, that area
        /// is (164,114) with size 272x72.
        /// </summary>
        private void SetupBackground(Texture2D guiTexture) {
            const int BACKGROUND_DIMENSION_OFF_TEXTURE = 0;
            Rectangle sourceRectangle = new Rectangle ((int)textureOffset.X + (int)cornerSizeOnTexture.X, (int)textureOffset.Y + (int)cornerSizeOnTexture.Y, BACKGROUND_DIMENSION_OFF_TEXTURE, BACKGROUND_DIMENSION_OFF_TEXTURE);
            int backgroundWidthOnScreen = width - ((int)cornerSizeOnScreen.X * 2);
            int backgroundHeightOnScreen = height - ((int)cornerSizeOnScreen.Y * 2);
            Rectangle destinationRectangle = new Rectangle (x + (int)cornerSizeOnScreen.X, y + (int)cornerSizeOnScreen.Y, backgroundWidthOnScreen, backgroundHeightOnScreen);
            Background = new RegionedSprite (sourceRectangle, destinationRectangle, guiTexture);
        }

        private void DrawCorners(SpriteBatch spriteBatch, Color colorWithOpacity) {
            UpperLeftCorner.Draw(spriteBatch, colorWithOpacity);
            UpperRightCorner.Draw(spriteBatch, colorWithOpacity);
            LowerRightCorner.Draw(spriteBatch, colorWithOpacity);
            LowerLeftCorner.Draw(spriteBatch, colorWithOpacity);
        }
        
        private void DrawBeams(SpriteBatch spriteBatch, Color colorWithOpacity) {
            UpperBeam.Draw(spriteBatch, colorWithOpacity);
            RightBeam.Draw(spriteBatch, colorWithOpacity);
            LowerBeam.Draw(spriteBatch, colorWithOpacity);
            LeftBeam.Draw(spriteBatch, colorWithOpacity);
        }
        
        private void DrawBackground(SpriteBatch spriteBatch, Color colorWithOpacity) {
            Background.Draw(spriteBatch, colorWithOpacity);
        }
    }
}
