/*
 * Holds the run-and-gun camera's turn-rate bounds, starting position and starting yaw, which Read
 * takes in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    public class RunAndGunCameraSettings
    {
        public float minimumDegreesPerSecond;
        public float maximumDegreesPerSecond;

        public Vector3 initialPosition;

        public float initialYaw;

        public void Read(ContentReader input)
        {
            minimumDegreesPerSecond = input.ReadSingle();
            maximumDegreesPerSecond = input.ReadSingle();

            initialPosition = input.ReadVector3();

            // The stream stores the yaw in degrees, and it is converted to radians here, so 90
            // becomes about 1.5708. The turn rates stay in degrees per second.
            initialYaw = MathHelper.ToRadians(input.ReadSingle());
        }
    }
}
