using Microsoft.Xna.Framework;

namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// Contains all information about the appearance of the credits page.
    /// </summary>
    public class ViewCreditsPage : ViewBasePage
    {
        public void Initialize()
        {
            // With no button texts, the credits page shows no A or B prompts.
            Initialize(null, null);
        }

        public override void DrawGUI(IGUI_LightManagerInterface guiLightManagerInterface)
        {
            // Shading and website go through the fast batch alone, so it has to be begun and ended
            // here around both calls.
            Core.GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            DrawShadedBarArea();
            DrawWebsite();

            Core.GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
        }
    }
}
