/*
 * Contract for objects that draw sprites into a SpriteBatch and draw GUI elements using a GUI
 * light manager.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio
{
    public interface IDrawSpritesInterface
    {
        void DrawSprites(SpriteBatch spriteBatch);
        void DrawGUI(IGUI_LightManagerInterface guiLightManager);
    }
}
