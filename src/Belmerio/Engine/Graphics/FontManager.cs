/*
 * Loads the game's sprite fonts at startup, registers itself as the font service and widens the
 * Metallic font's underscore glyph. It also builds the batches used to draw text. PreLoad must run
 * first. It fills the font dictionary that Get and DrawString read, and it creates
 * TheFastTextSpriteBatch, which DrawString draws with. A second, static sheet batch receives every
 * loaded font except Debug, each with its own vertical texel offset. Both batches are created only
 * when materials have already been loaded.
 */
using System.Collections.Generic;
using System.Text;

using Belmerio.Core;
using Belmerio.Core.Debugging;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class FontManager : IFontManagerInterface
    {
        /// <summary>
        /// Keyed by the eFont value cast to int and filled only in PreLoad, so Get and DrawString
        /// throw KeyNotFoundException for a font not loaded there.
        /// </summary>
        private readonly Dictionary<int, SpriteFont> _spriteFonts = new Dictionary<int, SpriteFont>();

        /// <summary>
        /// Vertical texel offsets handed to the sheet batch together with each font by
        /// AddSpriteFont.
        /// </summary>
        private const int METALLIC_TEXEL_VERTICAL_OFFSET        = 0;
        private const int LABELS_TEXEL_VERTICAL_OFFSET          = 80;
        private const int INTERMISSION_TEXEL_VERTICAL_OFFSET    = 160;
        private const int SMALL_TEXEL_VERTICAL_OFFSET           = 304;
        private const int NUMBERS_ONLY_TEXEL_VERTICAL_OFFSET    = 368;

        /// <summary>
        /// An index into the Metallic font's glyph array, used by IncreaseUnderscoreSize; it is not
        /// a character code.
        /// </summary>
        private const int METALLIC_UNDERSCORE_INDEX = 0x3F;
        private const int METALLIC_UNDERSCORE_EXTRA_HEIGHT = 24;
        private const int METALLIC_UNDERSCORE_HORIZONTAL_OFFSET = 2;
        private const int METALLIC_UNDERSCORE_VERTICAL_OFFSET = -26;

        /// <summary>
        /// Static, so every FontManager shares it, and each CreateSpriteBatch call that finds
        /// materials replaces it; otherwise it stays null.
        /// </summary>
        public static GUI_SpriteSheetBatch TheTextSpriteBatch   { get; private set; }
        public SpriteBatch                 TheFastTextSpriteBatch   { get; private set; }

        public void PreLoad(Game game)
        {
            game.Services.AddService(typeof(IFontManagerInterface), this);

            using (var marker = new ProfileMarker(SOLLETRO_ProfilerManager.loadFonts))
            {
                // Dictionary.Add throws on a duplicate key, so calling PreLoad twice on the same
                // instance fails at this line.
                _spriteFonts.Add((int)eFont.Debug       , GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Debug"         ));
                _spriteFonts.Add((int)eFont.Intermission, GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Intermission"  ));
                    _spriteFonts.Add((int)eFont.Labels      , GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Labels"        ));
                _spriteFonts.Add((int)eFont.Metallic        , GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Menu"          ));
                _spriteFonts.Add((int)eFont.NumbersOnly , GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\NumbersOnly"   ));
                _spriteFonts.Add((int)eFont.Small       , GlobalAccess.TheStewContentManager.Load<SpriteFont>("Fonts\\Small"         ));

                // Has to come after the Metallic font is added, because it reads that font from
                // the dictionary.
                IncreaseUnderscoreSize();
                CreateSpriteBatch(game);
            }
        }

        public void IncreaseUnderscoreSize()
        {
            // SpriteFont's public glyph table holds the glyphs themselves, so they are edited in
            // place.
            SpriteFont.Glyph[] glyphs = _spriteFonts[(int)eFont.Metallic].Glyphs;
            // Lowering Y by 24 and adding 24 to Height keeps the bottom edge where it was and
            // extends the source rectangle upward. For example, Y 100 with Height 10 becomes Y 76
            // with Height 34, and the bottom stays at 110.
            glyphs[METALLIC_UNDERSCORE_INDEX].BoundsInTexture.Y -= METALLIC_UNDERSCORE_EXTRA_HEIGHT;
            glyphs[METALLIC_UNDERSCORE_INDEX].BoundsInTexture.Height += METALLIC_UNDERSCORE_EXTRA_HEIGHT;

            // Cropping moves the drawn glyph 2 right and 26 up and grows it by the same 24 rows
            // added to the texture bounds.
            glyphs[METALLIC_UNDERSCORE_INDEX].Cropping.X += METALLIC_UNDERSCORE_HORIZONTAL_OFFSET;
            glyphs[METALLIC_UNDERSCORE_INDEX].Cropping.Y += METALLIC_UNDERSCORE_VERTICAL_OFFSET;
            glyphs[METALLIC_UNDERSCORE_INDEX].Cropping.Height += METALLIC_UNDERSCORE_EXTRA_HEIGHT;
        }

        public SpriteFont Get(eFont font)
        {
            return _spriteFonts[(int)font];
        }

        public void DrawString(eFont font, StringBuilder text, Vector2 position, Color color)
        {
            TheFastTextSpriteBatch.DrawString(_spriteFonts[(int)font], text, position, color);
        }

        private void CreateSpriteBatch(Game game)
        {
            // When MetaMaterials is empty neither batch is created, so DrawString has no batch to
            // draw with.
            if (MaterialManager.MetaMaterials.Count > 0)
            {
                TheTextSpriteBatch = new GUI_SpriteSheetBatch(game.GraphicsDevice, GlobalAccess.TheStewContentManager, eSpriteMaterial.Fonts01);
                TheFastTextSpriteBatch = new SpriteBatch(game.GraphicsDevice);

                // Debug is left out of the sheet batch, and the Metallic font loads from the asset
                // named Menu.
                AddSpriteFont(eFont.Intermission , "Intermission"   , GlobalAccess.TheStewContentManager);
                AddSpriteFont(eFont.Labels       , "Labels"         , GlobalAccess.TheStewContentManager);
                AddSpriteFont(eFont.Metallic         , "Menu"           , GlobalAccess.TheStewContentManager);
                AddSpriteFont(eFont.NumbersOnly  , "NumbersOnly"    , GlobalAccess.TheStewContentManager);
                AddSpriteFont(eFont.Small        , "Small"          , GlobalAccess.TheStewContentManager);
            }
        }

        private static void AddSpriteFont(eFont font, string filename, ContentManager contentManager)
        {
            TheTextSpriteBatch.AddSpriteFont(contentManager, font, "Fonts\\" + filename, GetFontTexelVerticalOffset(font));
        }

        /// <summary>
        /// Any font without its own case, such as Debug, falls back to the Metallic offset of 0.
        /// </summary>
        private static int GetFontTexelVerticalOffset(eFont font)
        {
            switch (font)
            {
                case eFont.Intermission:
                    return INTERMISSION_TEXEL_VERTICAL_OFFSET;
                case eFont.Labels:
                    return LABELS_TEXEL_VERTICAL_OFFSET;
                case eFont.Metallic:
                    return METALLIC_TEXEL_VERTICAL_OFFSET;
                case eFont.NumbersOnly:
                    return NUMBERS_ONLY_TEXEL_VERTICAL_OFFSET;
                case eFont.Small:
                    return SMALL_TEXEL_VERTICAL_OFFSET;
                default:
                    return METALLIC_TEXEL_VERTICAL_OFFSET;
            }
        }
    }
}
