/*
 * A game component that owns a Scene. Initialize sets it up with the world, publishes it through
 * GlobalAccess.TheScene and then populates model instances. Each Update first clears model
 * instances whenever the context is not gameplay, then advances the scene by the elapsed time.
 */
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Entities;

namespace Belmerio.RenderTree
{
    public class GC_RenderTree : GameComponent
    {
        private readonly World _world;
        private readonly Scene _scene;

        public GC_RenderTree(Game game, World world)
            : base(game)
        {
            this._world = world;
            this._scene = new Scene(this.Game);
        }

        public override void Initialize()
        {
            _scene.Initialize(_world);
            GlobalAccess.TheScene = _scene;

            Searchable.PopulateModelInstances();
        }

        public override void Update(GameTime gameTime)
        {
            if (Context.Current != eContext.GAMEPLAY)
            {
                _scene.ClearModelInstances();
            }

            _scene.Update(GUIHelper.GetTimeElapsed(gameTime));
        }
    }
}
