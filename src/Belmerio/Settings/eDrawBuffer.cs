/*
 * Names draw buffers, Diffuse through Alpha; values run zero to eight in declaration order.
 */
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Settings
{
    public enum eDrawBuffer
    {
        Diffuse,
        Specular,
        Normal,
        Depth,
        Light,
        AmbientOcclusion,
        Frame,
        Color,
        Alpha,
    }
}
