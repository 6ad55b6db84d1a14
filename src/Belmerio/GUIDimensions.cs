/*
 * Fixed 1280x720 layout constants; the safe frame is the central 80 percent, inset 10 percent on
 * each side.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class GUIDimensions
    {
        public const int WIDTH = 1280;
        public const int HEIGHT = 720;
        public const int CENTER_X = 640;
        public const int CENTER_Y = 360;
        static public readonly Rectangle SAFE_FRAME = new Rectangle(128, 72, 1024, 576);
    }
}
