/*
 * Game component whose Initialize and Update only call the base GameComponent versions and add no
 * behaviour of their own.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class FileUpdateCheckerGC : GameComponent
    {
        public FileUpdateCheckerGC(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
