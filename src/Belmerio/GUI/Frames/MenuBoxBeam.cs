/*
 * Sets this frame's texture offset to 128 pixels across and its on-screen corner size to 32
 * pixels.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.Frames
{
    public class MenuBoxBeam : FrameBase
    {
        protected override void SetupAppropriatelyToType()
        {
            textureOffset = new Vector2(128, 0);
            cornerSizeOnScreen = new Vector2(32);
        }
    }
}
