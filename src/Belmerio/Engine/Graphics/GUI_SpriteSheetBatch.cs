using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;



namespace Belmerio.Engine.Graphics
{

    //####################################################################
    ///<summary>
    ///A SpriteBatch for Belmerio.GUI, just like SpriteBatch, but with normal mapping. Also stores spritefont for text drawing.
    ///</summary>
    public class GUI_SpriteSheetBatch : ISpriteSheetBatchInterface, IDisposable
    {

        #region --- Fields ---

        /// <summary>
        /// Gap in texels left before each glyph when AddSpacing repacks a font onto the sprite
        /// sheet.
        /// </summary>
        private const int DEFAULT_FONT_GAP = 8;
        private const int INITIAL_SPRITE_FONT_CAPACITY = 8;

        // A string indicating the type of rendering technique the gui spritebatch uses normally.
        private const string GUI_SPRITE_BATCH_TECHNIQUE = "GUI_SpriteBatchTechnique";
        // A string indicating the type of rendering technique which only does normal mapping.
        private const string NORMAL_MAPPING_ONLY_TECHNIQUE = "NormalMappingOnlyTechnique";
        // A string indicating the type of rendering technique which enables debugging colored sprites.
        private const string DEBUG_TECHNIQUE = "DebugTechnique";
        /// <summary>
        /// Technique names other than GUI_SPRITE_BATCH_TECHNIQUE are declared here, but only that
        /// one is ever selected in this class.
        /// </summary>
        private const string DEBUG_MAGENTA_TECHNIQUE = "DebugMagentaTechnique";

        // Represents the layer in which sprites are drawn (0 is the top layer, 1 is the bottom).
        private const float SPRITES_LAYER_DEPTH = 0.0f;
        /// <summary>
        /// All three depths are equal, so with Deferred sorting the draw order alone decides what
        /// ends up on top.
        /// </summary>
        private const float SHADOWS_LAYER_DEPTH = 0.0f;
        private const float TEXT_LAYER_DEPTH = 0.0f;

        // The underlying spritebatch object this wraps.
        private SpriteBatch _spriteBatch;
        
        // Effect for the sprite batch.
        private readonly Effect _effect;

        // The texture sampled from the metamaterial diffusemap.
        private readonly Texture2D _diffuseTexture;
        // The texture sampled from the metamaterial normalmap.
        private readonly Texture2D _normalTexture;
        
        // Dictionary of spritefonts, mapped to eFont enum.
        private Dictionary<int, SpriteFont> _spriteFonts;

        // The EffectTechnique used by the batch.
        private readonly EffectTechnique _technique;

        // Value which indicates the font threshold.
        private float _fontThreshold;

        #endregion
        #region --- Properties ---

        /// <summary>
        ///Gets the graphics device for this SpriteBatch.
        ///</summary>
        public GraphicsDevice GraphicsDevice {
            // The device is taken from the effect, so this property needs the effect to be loaded,
            // which the constructor always does.
            get {
                return _effect.GraphicsDevice;
            }
        }

        /// <summary>
        ///Gets or sets the ith light. This is primarily used by the Graphics components.
        ///</summary>
        public IGUI_LightInterface Light1 { get; set; }

        /// <summary>
        ///Gets or sets the ith light. This is primarily used by the Graphics components.
        ///</summary>
        public IGUI_LightInterface Light2 { get; set; }

        /// <summary>
        ///Gets or sets the ith light. This is primarily used by the Graphics components.
        ///</summary>
        public IGUI_LightInterface Light3 { get; set; }


        /// <summary>
        ///Gets or sets the scale at which all text will be drawn at. This allows you, with a simple multiplication, to draw your text normally
        ///and then increase or decrease the size. Useful for menus.
        ///</summary>
        public float TextScale { get; set; }

        #endregion
        #region --- Constructor ---


        /// <summary>
        ///Instantiates a new sprite batch.
        ///</summary>
        ///<param name="graphicsDevice">Your games graphics device.</param>
        ///<param name="contentManager">Your games content manager.</param>
        ///<param name="spriteMaterial">The sprite material which contains both the diffuse map and normal map for this spritebatch.</param>
        public GUI_SpriteSheetBatch(GraphicsDevice graphicsDevice, ContentManager contentManager, eSpriteMaterial spriteMaterial) {
            // Set the text scale to it's default
            TextScale = 1.0f;
            
            // Initialize the internal spritebatch.
            _spriteBatch = new SpriteBatch(graphicsDevice);

            // Initialize the default effect for the batch.
            _effect = contentManager.Load<Effect>("Shaders\\GUI_SpriteBatch");
            // The material index is the enum value cast to int, so the eSpriteMaterial order has
            // to match the order of MaterialManager.MetaMaterials.
            _diffuseTexture = MaterialManager.MetaMaterials[(int)spriteMaterial].DiffuseMap;
            _normalTexture = MaterialManager.MetaMaterials[(int)spriteMaterial].NormalMap;

            // Set the technique
            _technique = _effect.Techniques[GUI_SPRITE_BATCH_TECHNIQUE];

            // Set the lights to be default for a GUI.
            Light1 = new GUI_Light(); // Fill Light
            // The comments give each light's role. Begin passes Light1, Light2 and Light3 to the
            // fill, rim and dynamic shader parameters in that order.
            Light2 = new GUI_Light(); // Rim Light
            Light3 = new GUI_Light(); // Dynamic Light

        }


        #endregion
        #region --- Public Methods ---


        /// <summary>
        ///Adds an additional spritefont to load for this sprite batch.
        ///This functions initializes the spritefont such that it plays nice with drawing. Spritesheets are a pretty cool thing.
        ///</summary>
        ///<param name="content">The content manager to load the spritefont with.</param>
        ///<param name="font">The assigned integer value of this font based on eFont enum.</param>
        ///<param name="pathAndName">The path and name of the spritefont.</param>
        ///<param name="texelVerticalOffset">The offset to apply vertically.</param>
        public void AddSpriteFont(ContentManager content, eFont font, string pathAndName, int texelVerticalOffset) {
            
            // Load the Spritefont from disk.
            if (_spriteFonts == null)
                _spriteFonts = new Dictionary<int, SpriteFont>(INITIAL_SPRITE_FONT_CAPACITY);
            // Dictionary.Add throws if this font is already registered, so each eFont can only be
            // added once per batch.
            _spriteFonts.Add((int)font, content.Load<SpriteFont>(pathAndName));

            // Initialize it so we can draw with it.
            InitializeSpriteFont(font, texelVerticalOffset);

        }


        /// <summary>
        ///Begins a sprite batch using the specified effect and the Deferred sorting order.
        ///</summary>
        public void Begin() {
            // The normal map goes in sampler slot 1. SpriteBatch binds the drawn texture to slot 0
            // when it flushes, which makes the diffuse sheet slot 0.
            _effect.CurrentTechnique = _technique;
            _effect.GraphicsDevice.Textures[1] = _normalTexture;

            // Set the light parameters
            _effect.Parameters["FillLightPositionAndRange"].SetValue(Light1.PositionAndRange);
            _effect.Parameters["FillLightColorAndPower"].SetValue(Light1.ColorAndPower);
            _effect.Parameters["RimLightPositionAndRange"].SetValue(Light2.PositionAndRange);
            _effect.Parameters["RimLightColorAndPower"].SetValue(Light2.ColorAndPower);
            _effect.Parameters["DynamicLightPositionAndRange"].SetValue(Light3.PositionAndRange);
            _effect.Parameters["DynamicLightColorAndPower"].SetValue(Light3.ColorAndPower);
            
            // Get the current viewport
            Viewport viewport = _effect.GraphicsDevice.Viewport;
            // Create an orthographic transformation to create an orthographic square
            Matrix orthographyMatrix = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
            // Create a simple half-texel translation to align texels to pixels.
            Matrix centerMatrix = Matrix.CreateTranslation(-0.5f, -0.5f, 0f);
            // The half-texel shift comes first, then the ortho projection. Screen y runs downward,
            // so (0,0) is the top-left pixel and (Width,Height) the bottom-right.
            _effect.Parameters["MatrixTransform"].SetValue(centerMatrix * orthographyMatrix);
            // The viewport is read again here, and it gives the same values as the local above.
            _effect.Parameters["ViewportSize"].SetValue(new Vector2(_effect.GraphicsDevice.Viewport.Width, _effect.GraphicsDevice.Viewport.Height));
            // The shader gets the full sheet size, which lets it turn pixel source rectangles into
            // UVs. The diffuse texture is also the one every draw passes to SpriteBatch.
            _effect.Parameters["TextureSize"].SetValue(new Vector2(_diffuseTexture.Width, _diffuseTexture.Height));
            // Deferred mode keeps the call order, and SpriteBatch with a custom effect uses that
            // effect's current technique and parameters as set above.
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, DepthStencilState.None, RasterizerState.CullNone, _effect);
            
        }


        /// <summary>
        ///Ends a sprite batch started by Begin.
        ///</summary>
        public void End() {
            // Throws if Begin has not been called, because the wrapped SpriteBatch is not in a
            // begun state.
            _spriteBatch.End();
        }




        #region --- Text Methods ---

        /// <summary>
        ///Measures the string built by a stringbuilder instance. Becareful not to use this if you know the width and height beforehand.
        ///This function is intended to simply be used to initialize the width and height of GUI_Text.
        ///</summary>
        ///<param name="font">The assigned integer value of the registered font in the spritebatch.</param>
        ///<param name="stringToMeasure">A stringbuilder containing the buffer being built right now.</param>
        ///<returns>Returns the width and height of the stringbuilder buffer.</returns>
        public Vector2 MeasureStringBuilder(eFont font, StringBuilder stringToMeasure) {
            // If there are no sprite fonts, throw an exception
            if (_spriteFonts == null) throw new InvalidOperationException("Cannot measure string - no font associated with this sprite batch.");

            // Get the width and height of the string.
            Vector2 widthAndHeight = _spriteFonts[(int)font].MeasureString(stringToMeasure);
            // Height is set to the font's line spacing, not the measured height, so an empty or
            // single-line string still reports one full line.
            widthAndHeight.Y = _spriteFonts[(int)font].LineSpacing;
            // Both axes are scaled. For example, a 100x20 measurement at TextScale 1.5 returns
            // 150x30.
            return widthAndHeight * TextScale;
        }



        /// <summary>
        ///Draws a stringbuilder with a specified color at a specified position. The stringbuilder MUST be flushed BEFORE you call this function again.
        ///</summary>
        ///<param name="stringBuilder">The stringbuilder to draw. Once this function returns, it is preferred that the stringbuilder is invalidated.</param>
        ///<param name="font">The assigned integer value of the registered font in the spritebatch.</param>
        ///<param name="position">The position to draw the string at.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void DrawText(StringBuilder stringBuilder, eFont font, Vector2 position, Color color) {
            // If there are no sprite fonts, throw an exception
            if (_spriteFonts == null) throw new InvalidOperationException("This spritebatch is not associated with a spritefont!");

            // Draw the text.
            _spriteBatch.DrawString(_spriteFonts[(int)font], stringBuilder, position, color, 0f, Vector2.Zero, TextScale, SpriteEffects.None, TEXT_LAYER_DEPTH);
            
        }

        
        
        /// <summary>
        ///Draws a stringbuilder with a specified color at a specified position while also drawing an outline around the text.
        ///The stringbuilder MUST be flushed BEFORE you call this function again.
        ///</summary>
        ///<param name="stringBuilder">The stringbuilder to draw. Once this function returns, it is preferred that the stringbuilder is invalidated.</param>
        ///<param name="font">The assigned integer value of the registered font in the spritebatch.</param>
        ///<param name="position">The position to draw the string at.</param>
        ///<param name="textColor">The color which the sprite will be drawn at. Default is white.</param>
        ///<param name="shadowColor">The color which the shadow will be drawn at. Default is black.</param>
        ///<param name="shadowOffsets">The direction of the shadow relative to the text. Default is offset to the bottom right.</param>
        public void DrawShadowedText(StringBuilder stringBuilder, eFont font, Vector2 position, Color textColor, Color shadowColor, Vector2[] shadowOffsets) {
            
            // For each shadow offset
            foreach (Vector2 offset in shadowOffsets) {
                // Draw a shadowed text.
                _spriteBatch.DrawString(_spriteFonts[(int)font], stringBuilder, position + offset, shadowColor, 0f, Vector2.Zero, TextScale, SpriteEffects.None, TEXT_LAYER_DEPTH);
            }
            
            // Draw the text on top. :)
            _spriteBatch.DrawString(_spriteFonts[(int)font], stringBuilder, position, textColor, 0f, Vector2.Zero, TextScale, SpriteEffects.None, TEXT_LAYER_DEPTH);
            
        }

        #endregion



        #region --- Draw Methods ---

        /// <summary>
        ///Draws a GUI_Sprite with the given attributes. (Setting white color)
        ///</summary>
        ///<param name="destinationRectangle">The rectangle to draw the GUI_Sprite in the destination.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void Draw(Rectangle destinationRectangle, Color color) {
            // Without a source rectangle the whole sprite sheet is drawn, not one sprite on it.
            _spriteBatch.Draw(_diffuseTexture, destinationRectangle, color);
        }



        /// <summary>
        ///Draws a GUI_Sprite with the given attributes.
        ///</summary>
        ///<param name="position">The position Vector to draw the GUI_Sprite relative to the sprite batch parameters.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void Draw(Vector2 position, Color color) {
            _spriteBatch.Draw(_diffuseTexture, position, color);
        }

        

        /// <summary>
        ///Draws a GUI_Sprite with the given attributes.
        ///</summary>
        ///<param name="destinationRectangle">The rectangle to draw the GUI_Sprite in the destination.</param>
        ///<param name="sourceRectangle">The rectangle which represents the section of the spritesheet to draw.</param>
        public void Draw(Rectangle destinationRectangle, Rectangle? sourceRectangle) {
            _spriteBatch.Draw(_diffuseTexture, destinationRectangle, sourceRectangle, Color.White);
        }


        
        /// <summary>
        ///Draws a GUI_Sprite with the given attributes.
        ///</summary>
        ///<param name="destinationRectangle">The rectangle to draw the GUI_Sprite in the destination.</param>
        ///<param name="sourceRectangle">The rectangle which represents the section of the spritesheet to draw.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void Draw(Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) {
            _spriteBatch.Draw(_diffuseTexture, destinationRectangle, sourceRectangle, color);
        }



        /// <summary>
        ///Draws a GUI_Sprite with the given attributes.
        ///</summary>
        ///<param name="position">The position Vector to draw the GUI_Sprite relative to the sprite batch parameters.</param>
        ///<param name="sourceRectangle">The rectangle which represents the section of the spritesheet to draw.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void Draw(Vector2 position, Rectangle? sourceRectangle, Color color) {
            _spriteBatch.Draw(_diffuseTexture, position, sourceRectangle, color);
        }
        

        /// <summary>
        ///Draws a RegionedSprite with the given attributes.
        ///</summary>
        ///<param name="regionedSprite">The regioned sprite.</param>
        ///<param name="color">The color which the sprite will be drawn at. Default is white.</param>
        public void Draw(RegionedSprite regionedSprite, Color color) {
            // This overload takes no scale, so the screen region alone sets the drawn size. Color
            // can tint the sprite.
            _spriteBatch.Draw(_diffuseTexture, regionedSprite.screenRegion, regionedSprite.textureRegion, color, 0f, Vector2.Zero, SpriteEffects.None, SPRITES_LAYER_DEPTH);
        }


        /// <summary>
        ///Draws a RegionedSprite with the given attributes.
        ///</summary>
        ///<param name="regionedSprite">The regioned sprite.</param>
        public void Draw(RegionedSprite regionedSprite) {
            // Same as the overload above, with a white tint so the sheet colors stay unchanged.
            _spriteBatch.Draw(_diffuseTexture, regionedSprite.screenRegion, regionedSprite.textureRegion, Color.White, 0f, Vector2.Zero, SpriteEffects.None, SPRITES_LAYER_DEPTH);
        }
        
        #endregion

        #endregion
        #region --- Private Methods ---


        /// <summary>
        ///Initializes a SpriteFont.
        ///</summary>
        ///<param name="font">The spritefont you want to initialize.</param>
        ///<param name="texelVerticalOffset">The offset to apply vertically.</param>
        private void InitializeSpriteFont(eFont font, int texelVerticalOffset) {
            // If we've already done the operations, skip.
            SpriteFont spriteFont = _spriteFonts[(int)font];
            // The font's texture is redirected to the sprite sheet below, so if it already
            // matches, the glyphs were already repacked and are not shifted a second time.
            if (spriteFont.Texture == _diffuseTexture)
                return;

            // The glyph rectangles are read through SpriteFont's public glyph table.
            SpriteFont.Glyph[] glyphs = spriteFont.Glyphs;
            List<Rectangle> rectangles = new List<Rectangle>(glyphs.Length);
            List<Rectangle> croppings = new List<Rectangle>(glyphs.Length);
            List<char> characters = new List<char>(glyphs.Length);
            List<Vector3> kernings = new List<Vector3>(glyphs.Length);
            foreach (SpriteFont.Glyph glyph in glyphs)
            {
                rectangles.Add(glyph.BoundsInTexture);
                croppings.Add(glyph.Cropping);
                characters.Add(glyph.Character);
                kernings.Add(new Vector3(glyph.LeftSideBearing, glyph.Width, glyph.RightSideBearing));
            }
            // The repacked rectangles must match where the font's glyphs really sit on the sprite
            // sheet's atlas, with the same gap and vertical offset.
            List<Rectangle> adjustedRectangles = AddSpacing(rectangles, DEFAULT_FONT_GAP, texelVerticalOffset, _diffuseTexture.Width);

            // Get the greatest glyph bottom (y + height), normalized
            _fontThreshold = (float)GetMaxY(adjustedRectangles) / (float)_diffuseTexture.Height;

            // The batch's font is rebuilt with the new rectangles on the sheet's texture, so it
            // draws its glyphs from the sheet.
            _spriteFonts[(int)font] = new SpriteFont(_diffuseTexture, adjustedRectangles, croppings, characters, spriteFont.LineSpacing, spriteFont.Spacing, kernings, spriteFont.DefaultCharacter);
        }



        /// <summary>
        ///Gets the max Y value (y + height) of a list of rectangles.
        ///</summary>
        ///<param name="rectangles">The rectangles to get the max y of.</param>
        ///<returns>Returns the max y.</returns>
        private static int GetMaxY(List<Rectangle> rectangles) {
            // Starts at 0, so an empty list returns 0 and negative bottoms are ignored.
            int max = 0;
            for (int i = 0; i < rectangles.Count; i++) {
                Rectangle rect = rectangles[i];
                // Bottom edge, e.g. Y=40 with Height=12 gives 52.
                int y = rect.Y + rect.Height;
                if (y > max) max = y;
            }
            return max;
        }



		/// <summary>
        ///Adds even spacing to each of the glyphs in a spritefont (non-mutating).
        ///</summary>
        ///<param name="sourceRectangles">The source rectangles to space evenly.</param>
        ///<param name="gap">The gap to maintain between the rectangles.</param>
        ///<param name="texelVerticalOffset">The offset to apply vertically.</param>
        ///<param name="width">The width of the spritesheet.</param>
        private static List<Rectangle> AddSpacing(List<Rectangle> sourceRectangles, int gap, int texelVerticalOffset, int width) {
            // A new list is returned. The source rectangles are structs copied per item, so the
            // input is never changed.
            List<Rectangle> output = new List<Rectangle>();
            // Packing starts at x=0 and the given vertical offset. maxYSoFar holds the lowest
            // bottom edge reached so far, which is where the next row begins.
            int x = 0, y = texelVerticalOffset, maxYSoFar = 0;

            for (int i = 0; i < sourceRectangles.Count; ++i) {

                Rectangle rect = sourceRectangles[i];

                // If we've reached the end of the texture.
                if (x + gap + rect.Width > width) {
                    x = 0;
                    // The new row starts at the lowest bottom of all glyphs placed so far, plus
                    // the gap added below.
                    y = maxYSoFar;
                }

                int newX = x + gap;
                int newY = y + gap;

                rect.X = newX;
                rect.Y = newY;

                // Bottom and right are tracked before padding, so the 2-texel padding eats into
                // the gap. With gap 8, about 4 texels stay between padded glyphs.
                maxYSoFar = System.Math.Max(rect.Y + rect.Height, maxYSoFar);
                x = rect.X + rect.Width;

                // Padding to prevent texture bleeding.
                rect.X -= 2;
                rect.Y -= 2;
                rect.Width += 4;
                rect.Height += 4;

                output.Add(rect);

            }

            return output;
        }



        #endregion
        #region --- Interface Implementations ---

        /// <summary>
        ///Clean-up.
        ///</summary>
        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        ///Clean-up.
        ///</summary>
        ///<param name="disposing">Whether this class is disposing or not.</param>
        protected virtual void Dispose(bool disposing) {
            // The wrapped SpriteBatch is the only thing disposed. The effect and textures are left
            // alone.
            if (disposing) {
                // Calling Dispose a second time throws, because the field is already null.
                _spriteBatch.Dispose();
                _spriteBatch = null;
            }
        }

        #endregion
    }
}
