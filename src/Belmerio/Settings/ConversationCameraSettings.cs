/*
 * Holds the conversation camera's relative altitude, which defaults to 1.4 until Read replaces it
 * with one Single from the stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class ConversationCameraSettings
    {
        public float RelativeAltitude = 1.4f;

        public void Read(ContentReader input)
        {
            RelativeAltitude = input.ReadSingle();
        }


    }
}
