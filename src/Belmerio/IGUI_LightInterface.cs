/*
 * Contract for a GUI light with an offset and two Vector4 values, updated with elapsed time.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public interface IGUI_LightInterface
    {
        Vector3 Offset { get; set; }
        Vector4 PositionAndRange { get; set; }
        Vector4 ColorAndPower { get; set; }
        void Update(float timeElapsed);
    }
}
