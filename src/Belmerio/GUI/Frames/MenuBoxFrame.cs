/*
 * Reads the frame from the texture origin with 192-by-32 corners, drawn on screen at that same
 * size.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.Frames
{
  public class MenuBoxFrame : FrameBase
  {
    protected override void SetupAppropriatelyToType()
    {
      textureOffset = new Vector2(0f, 0f);
      cornerSizeOnTexture = new Vector2(192f, 32f);
      cornerSizeOnScreen = cornerSizeOnTexture;
    }
  }
}
