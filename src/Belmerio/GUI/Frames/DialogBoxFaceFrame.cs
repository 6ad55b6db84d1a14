/*
 * A frame variant whose texture is offset 128 pixels horizontally.
 */
namespace Belmerio.GUI.Frames
{
	public class DialogBoxFaceFrame : FrameBase
	{
		protected override void SetupAppropriatelyToType()
		{
			textureOffset = new Microsoft.Xna.Framework.Vector2(128, 0);
		}
	}
}
