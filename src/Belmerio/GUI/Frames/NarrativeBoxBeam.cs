/*
 * Points the frame at texture offset (256, 0) with 32-wide texture corners.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.Frames
{
  public class NarrativeBoxBeam : FrameBase
  {
    protected override void SetupAppropriatelyToType()
    {
      textureOffset = new Vector2(256f, 0f);
      cornerSizeOnTexture.X = 32f;
    }
  }
}
