/*
 * Saves a map section's placed models and lights as one XML file. The constructor only stores the
 * path, the two lists and the editor context, and Execute does all the work. Models flagged for
 * automatic altitude are first moved onto the terrain. Then the folder is created and both lists
 * are written with the XNA intermediate serializer under a single Hectometer root. The list is
 * updated in place, so the caller's list holds the new altitudes afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;

namespace Belmerio.Editor
{
    /// <summary>
    /// Saves the section's models and lights to the given path.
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
        public override void Execute()
        {
            SaveWorldUsingIntermediateSerializer();
        }
        /// <summary>
        /// Writes the models, then the lights, each as an intermediate XML asset inside one
        /// Hectometer element.
        /// </summary>
        private void SaveWorldUsingIntermediateSerializer()
        {
            // Models whose meta model asks for automatic altitude are set on the terrain under them.
            for ( int i = 0; i < _worldModels.Count; i++ )
            {
                WorldModel worldModel = _worldModels[ i ];
                // The meta model table is indexed by the model type's integer value.
                if ( ModelManager.theMetaModels[ ( int ) worldModel.type ].AutoAltitude )
                {
                    // Only Y changes; X and Z stay where the model was placed.
                    worldModel.position.Y = HitRayHelper.ComputeTerrainAltitude( worldModel.position );
                    _worldModels[ i ] = new WorldModel( worldModel.type, worldModel.pitchYawRoll, worldModel.position );
                }
            }

            // XmlWriter.Create needs the folder to exist, and CreateDirectory does nothing when it
            // already does.
            Directory.CreateDirectory( Path.GetDirectoryName( _pathAndFilename ) );

            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // Disposing the writer flushes and closes the file even if serialization throws.
            using ( XmlWriter writer = XmlWriter.Create( _pathAndFilename, settings ) )
            {
                writer.WriteStartElement( "Hectometer" );
                IntermediateSerializer.Serialize( writer, _worldModels, null );
                IntermediateSerializer.Serialize( writer, _lights, null );
                writer.WriteEndElement();
            }
        }
    }
}
