namespace Belmerio.GUI.Frames
{
  public class FrameDimensions
  {
    public const int BORDER_OVERLAP = 30;
    /// <summary>
    /// These appear to be sums of two margins kept separate in the expression.
    /// </summary>
    public const int TEXT_OFFSET_X = 19 + 5;
    public const int TEXT_OFFSET_Y = 17 + 4;
    /// <summary>
    /// This is the corner size in pixels on the source texture.
    /// </summary>
    public const int CORNER_SIZE = 64; // Pixels | The size of the corners on the source image used to create the sprite.
  }
}
