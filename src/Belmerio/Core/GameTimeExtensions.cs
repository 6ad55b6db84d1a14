/*
 * Returns the time elapsed since the last update as seconds in float precision.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    public static class GameTimeExtensions
    {
        public static float GetElapsedSeconds(this GameTime gameTime, int a)
        {
            return (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }
}
