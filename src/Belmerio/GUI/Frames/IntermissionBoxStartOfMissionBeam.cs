/*
 * Overrides the base frame's setup hook so this frame reads from texture offset (256, 0), with
 * 184-pixel-high corners on screen and 32-pixel-wide corners on the texture.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.Frames
    {
    public class IntermissionBoxStartOfMissionBeam : FrameBase
        {
        #region lifecycle
        protected override void SetupAppropriatelyToType()
            {
            textureOffset = new Vector2(256, 0);
            cornerSizeOnScreen.Y = 184;
            cornerSizeOnTexture.X = 32;
            }
        #endregion
        }
    }
