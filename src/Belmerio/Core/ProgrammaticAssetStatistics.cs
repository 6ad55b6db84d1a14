/*
 * Holds one RenderBufferStatistics instance, which is created together with this object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
    public class ProgrammaticAssetStatistics
    {
        public RenderBufferStatistics RenderBuffers = new RenderBufferStatistics();
    }
}
