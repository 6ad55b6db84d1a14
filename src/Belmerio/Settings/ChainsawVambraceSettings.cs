/*
 * Holds one tuning value, damage per second, which Read replaces with a single Int32 from the
 * content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class ChainsawVambraceSettings
    {
        public int damagePerSecond = 50;

        public void Read(ContentReader input)
        {
            damagePerSecond = input.ReadInt32();
        }
    }
}
