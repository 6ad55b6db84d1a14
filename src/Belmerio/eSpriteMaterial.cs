/*
 * Sprite material identifiers, with TOTAL at the end.
 */
namespace Belmerio
{
    public enum eSpriteMaterial
    {
        GUIFaces01Anger,
        GUIFaces01Disgust,
        GUIFaces01Fear,
        GUIFaces01Joy,
        GUIFaces01Sadness,
        GUIFaces01Surprise,
        Menu01,
        GUI_01,
        Fonts01,
        HUD_01,
        GUI_Vignette,
        Lines,
        /// <summary>
        /// Must stay last: its value, 12, equals the number of materials above it.
        /// </summary>
        TOTAL,
    }
}
