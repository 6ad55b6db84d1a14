namespace Belmerio.Core
{
    /// <summary>
    /// A class that describes statistics of the render buffers
    /// </summary>
    public class RenderBufferStatistics
    {
        /// <summary>
        /// A plain public field that starts at zero until someone sets it.
        /// </summary>
        public int TotalRenderBuffers;
    }
}
