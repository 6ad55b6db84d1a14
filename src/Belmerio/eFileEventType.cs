/*
 * Two file operations: saving a hectometer and generating a heatmap.
 */
namespace Belmerio
{
    public enum eFileEventType
    {
        SaveHectometer,
        GenerateHeatmap
    }
}
