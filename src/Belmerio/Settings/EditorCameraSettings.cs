/*
 * Holds editor camera tuning values with built-in defaults. Read overwrites all four with floats
 * taken from a content stream, so the stream must list them in field order.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Belmerio.Settings
{
    public class EditorCameraSettings
    {
        public float metersAltitudePerSecond = 20.0f;
        public float degreesPerSecond = 180.0f;
        public float minimumAltitudeOffset = 10.0f;
        public float maximumAltitudeOffset = 100.0f;

        /// <summary>
        /// Each ReadSingle consumes the next four bytes, so swapping lines silently misassigns
        /// values.
        /// </summary>
        public void Read(ContentReader input)
        {
            this.metersAltitudePerSecond = input.ReadSingle();
            this.degreesPerSecond = input.ReadSingle();
            this.minimumAltitudeOffset = input.ReadSingle();
            this.maximumAltitudeOffset = input.ReadSingle();
        }
    }
}
