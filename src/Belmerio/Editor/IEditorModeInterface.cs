/*
 * Contract for one editor mode: set up once, updated each frame with the active tractor beam, and
 * started or stopped.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public interface IEditorModeInterface : IDrawSpritesInterface, IDrawWorldInterface
    {
        void Initialize( Game game, World world, System.Collections.Generic.List< Engine.Graphics.WorldModel > worldModels );
        void Update( BaseTractorBeam tractorBeam, float timeElapsed );
        void Start();
        void Stop();
    }
}
