/*
 * Lists the editor's three modes: world, performance grid and visual effects.
 */
namespace Belmerio.Editor
{
    public enum eEditorMode
    {
        World,
        PerformanceGrid,
        VisualEffects
    }
}
