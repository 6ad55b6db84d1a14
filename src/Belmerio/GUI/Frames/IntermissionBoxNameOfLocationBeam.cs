/*
 * Points the frame at texture offset (256, 0) and sets corner width 32 on the texture.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.Frames
{
  public class IntermissionBoxNameOfLocationBeam : FrameBase
  {
    protected override void SetupAppropriatelyToType()
    {
      textureOffset = new Vector2(256f, 0f);
      cornerSizeOnTexture.X = 32f;
    }
  }
}
