/*
 * Contract for a behaviour that is initialized with the Game and then updated with a float elapsed
 * time.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public interface IBehaviourInterface
    {
        void Initialize(Game game);
        void Update(float timeElapsed);
    }
}
