/*
 * Sets the base frame's texture offset to (128, 0) and its on-screen corner size to 4 by 4 pixels,
 * and turns off the frame's background fill.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.Frames
{
    public class IconFaceFrame : FrameBase
    {
        protected override void SetupAppropriatelyToType()
        {
            textureOffset = new Vector2(128, 0);
            cornerSizeOnScreen = new Vector2(4, 4);
            hasBackground = false;
        }
    }
}
