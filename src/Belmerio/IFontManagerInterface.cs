using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace Belmerio
{
    /// <summary>
    /// Contract for fetching SpriteFonts by eFont and drawing StringBuilder text with a shared
    /// sprite batch.
    /// </summary>
    public interface IFontManagerInterface
    {
        SpriteFont Get(eFont font);
        void DrawString(eFont font, StringBuilder text, Vector2 position, Color color);
        SpriteBatch TheFastTextSpriteBatch { get; }
    }
}
