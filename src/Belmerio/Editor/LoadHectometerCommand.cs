/*
 * Replaces the contents of the shared world-model and light lists with those read from a
 * hectometer XML file. The file must hold a Hectometer root element containing a serialized model
 * list followed by a serialized light list. The XNA intermediate serializer reads the two lists in
 * that order.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;

namespace Belmerio.Editor
{
    public class LoadHectometerCommand : CommandBase
    {
        private readonly string _pathAndFilename;
        private readonly List<WorldModel> _worldModels;
        private readonly List<LightInstance> _lights;
        private EditorContext _editorContext;

        public LoadHectometerCommand(string pathAndFilename, List<WorldModel> worldModels, List<LightInstance> lights, EditorContext editorContext)
        {
            _pathAndFilename = pathAndFilename;
            _worldModels = worldModels;
            _lights = lights;
            _editorContext = editorContext;
        }

        public override void Execute()
        {
            // Both lists are cleared before the file check, so loading a path with no file leaves
            // the editor with no models or lights.
            _worldModels.Clear();
            _lights.Clear();
			LoadWorldUsingIntermediateSerializer();
        }

		private void LoadWorldUsingIntermediateSerializer()
		{
			// A hectometer that has never been saved holds nothing yet.
			if (!File.Exists(_pathAndFilename))
			{
				return;
			}

			using (XmlReader reader = XmlReader.Create(_pathAndFilename))
			{
				reader.ReadStartElement("Hectometer");
				// The models must come before the lights in the file, because each Deserialize
				// call reads the next element from the same reader.
				_worldModels.AddRange(IntermediateSerializer.Deserialize<List<WorldModel>>(reader, null));
				_lights.AddRange(IntermediateSerializer.Deserialize<List<LightInstance>>(reader, null));
			}
		}
    }
}
