/*
 * Three GUI lights, Fill, Rim and Dynamic, followed by HUD versions that sit exactly three values
 * later.
 */
namespace Belmerio
{
    public enum eGUI_Light
    {
        Fill,
        Rim,
        Dynamic,

        HUD_Fill,
        HUD_Rim,
        HUD_Dynamic
    }
}
