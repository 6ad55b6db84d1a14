/*
 * Holds graphics options: the vignette colour bounds with their derived range, the opacity of the
 * unit menu lines, and brightness. Read takes them in an order that differs from the order of the
 * field declarations.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    public class GraphicsSettings
    {
        public float UnitMenuLinesOpacity = 0.5f;
        public Vector3 VignetteColorMinimum;
        public Vector3 VignetteColorMaximum;
        [ContentSerializerIgnore]
        public Vector3 VignetteColorRange;
        public int Brightness = 5;

        public void Read(ContentReader input)
        {
            VignetteColorMinimum = input.ReadVector3();
            VignetteColorMaximum = input.ReadVector3();
            // VignetteColorRange is derived here rather than read, and it is excluded from
            // serialization. For example, a minimum of (0.2,0.2,0.2) and a maximum of
            // (0.5,0.6,0.7) give (0.3,0.4,0.5). The range is not recomputed if either bound
            // changes later.
            VignetteColorRange = VignetteColorMaximum - VignetteColorMinimum;
            UnitMenuLinesOpacity = input.ReadSingle();
            Brightness = input.ReadInt32();
        }
    }
}
