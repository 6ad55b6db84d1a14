using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Keeps a reference to the section's models, lights and context for saving to the given path.
    /// </summary>
    public class SaveHectometerCommand : CommandBase
    {
        private const string TEST_POSTFIX = "@Test";

        private string _pathAndFilename;
        private List<WorldModel> _worldModels;
        private List<LightInstance> _lights;
        private EditorContext _editorContext;

        public SaveHectometerCommand( string pathAndFilename, List<WorldModel> worldModels, List<LightInstance> lights, EditorContext editorContext )
        {
            _pathAndFilename = pathAndFilename;
            _worldModels     = worldModels;
            _lights      = lights;
            _editorContext   = editorContext;
        }
        /// <summary>
        /// Execute hands all the work to the serializer method, which writes nothing as it stands.
        /// </summary>
        public override void Execute()
        {
            SaveWorldUsingIntermediateSerializer();
        }
        private void SaveWorldUsingIntermediateSerializer()
        {
        }
    }
}
