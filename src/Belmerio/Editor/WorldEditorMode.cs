/*
 * Editor mode that shows the world being edited through a Scene, which Initialize creates from the
 * game and world and which must exist before any other call. Each Update clears the scene's model
 * instances and lets the tractor beam modify the scene. It then adds one instance per entry in the
 * world-model list, lets the beam modify the scene again, and advances the scene by the elapsed
 * time. The queue and draw calls forward to the scene.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.RenderTree;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    internal class WorldEditorMode : IEditorModeInterface, IDrawSpritesInterface, IDrawWorldInterface
    {
        public const int MAXIMUM_TRIANGLES_PER_HECTOMETER = 100000;
        public const int TOTAL_LIGHTS = 100;
        private const float SELECTION_PULSE_AMOUNT = 255f;
        private const float LAYER_DEPTH = 0f;

        readonly Vector3 GRAPH_PAPER_TRANSLATION = new Vector3(0f, -0.02f, 0f);
        readonly Vector3 WORLD_MAP_TRANSLATION = new Vector3(1f, -0.01f, 1f);

        private Game _game;
        private Scene _scene;
        /// <summary>
        /// Held by reference, so changes to the caller's list appear at the next rebuild.
        /// </summary>
        private List<WorldModel> _editorWorldModels;

        public void Initialize(Game game, World world, List<WorldModel> worldModels)
        {
            _game = game;
            _editorWorldModels = worldModels;
            _scene = new Scene(game);
            _scene.Initialize(world);
        }
        public void Update(BaseTractorBeam tractorBeam, float timeElapsed)
        {
            // The scene's instances are rebuilt from the list every frame rather than patched.
            RebuildScene(tractorBeam);
            tractorBeam.ModifyScene(_scene);
            _scene.Update(timeElapsed);
        }

        public void Reset()
        {
        }

        public void DrawSingleSidedUberModels()
        {
            _scene.DrawSingleSidedUberModels();
            // Debug information is hidden while the editor pause menu is open.
            if (!SettingsSingleton.Instance.Editor.IsInPauseMenu)
            {
                _scene.DrawDebugInformation();
            }
        }

        public void QueueModelInstances()
        {
            _scene.QueueModelInstances();
        }

        public void DrawModels()
        {
            _scene.DrawModels();
        }

        public void QueueAdditiveLighting()
        {
            _scene.QueueAdditiveLighting();
        }

        public void QueueNegativeLighting()
        {
            _scene.QueueNegativeLighting();
        }

        public void DrawParticles()
        {
            _scene.DrawParticles();
        }

        public void QueueAlphaBlendedModelInstances()
        {
            
        }

        public void QueueAdditiveModelInstances()
        {
            
        }

        public void DrawSprites(SpriteBatch spriteBatch)
        {
        }

        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            _scene.DrawWorldIcons(guiLightManager);
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        private void RebuildScene(BaseTractorBeam tractorBeam)
        {
            // Clearing first keeps instances from piling up across frames, since every model is
            // added again below.
            _scene.ClearModelInstances();

            tractorBeam.ModifyScene(_scene);

            foreach (WorldModel model in _editorWorldModels)
            {
                _scene.AddInstancedModel(model.type, model.matrix);
            }
        }
    }
}
