/*
 * Holds two shared pixel sizes for HUD layout: a text line height and the gap between icons.
 */
namespace Belmerio
{
	public class HudElementConsts
	{
		public const int TEXT_HEIGHT = 26;

		public const int ICON_GAP = 4;
	}
}
