/*
 * Sets the inherited texture offset to (128, 0) and the on-screen corner size to 10 by 10 for this
 * frame type.
 */
#region Using Statements
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
#endregion

namespace Belmerio.GUI.Frames
{
	public class DialogBoxTextFrame : FrameBase
	{
		protected override void SetupAppropriatelyToType()
		{
			textureOffset = new Vector2(128, 0);
			cornerSizeOnScreen = new Vector2(10);
		}
	}
}
