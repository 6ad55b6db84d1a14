/*
 * Builds a Hectometer from a content stream in three sections: model instances, models with their
 * material IDs, then light instances. Each section runs inside a ProfileMarker using block, so it
 * is timed separately. The ReadObject calls must stay in this order because the reader consumes
 * the stream sequentially.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
    public class HectometerReader : ContentTypeReader< Hectometer >
    {
        protected override Hectometer Read( ContentReader input, Hectometer existingInstance )
        {
            // existingInstance is ignored, so every read returns a freshly built Hectometer.
            Hectometer hectometer = new Hectometer();

            using( ProfileMarker marker = new ProfileMarker( SOLLETRO_ProfilerManager.loadModelInstances ) )
            {
                // ModelInstances
                Dictionary< eModelType, List< ModelInstance > > modelInstances = input.ReadObject< Dictionary< eModelType, List< ModelInstance > > >();
                // Re-keys each list by its enum key's integer value. The list objects themselves
                // are stored as they are, not copied.
                hectometer.ListsOfModelInstances = new Dictionary< int, List< ModelInstance > >();
                foreach( KeyValuePair< eModelType, List< ModelInstance > > modelInstance in modelInstances )
                {
                    hectometer.ListsOfModelInstances.Add( (int) modelInstance.Key, modelInstance.Value );
                }
            }

            // BoundingBoxUberModels
            using( ProfileMarker marker = new ProfileMarker( SOLLETRO_ProfilerManager.loadUberModels ) )
            {
                List< Microsoft.Xna.Framework.Graphics.Model > models = input.ReadObject< List< Microsoft.Xna.Framework.Graphics.Model > >();
                // models and materialIDs are parallel lists, so index i in one describes index i
                // in the other.
                List< int > materialIDs = input.ReadObject< List< int > >();
                if( models.Count != materialIDs.Count )
                {
                    // Throws before any UberModel is added, so a mismatched pair never leaves a
                    // partly filled hectometer behind.
                    throw new InvalidOperationException( "When reading hectometer data, the 'models' and 'materialIDs' lists must be equal in size!" );
                }

                for( int i = 0; i < models.Count; i++ )
                {
                    // Models with double-sided materials are dropped. For example, with three
                    // models where only materialIDs[1] is double-sided, models 0 and 2 become
                    // UberModels.
                    if( !MaterialHelper.IsDoubleSided( materialIDs[i] ) )
                    {
                        hectometer.SingleSidedUberModels.Add( new UberModel( models[i], materialIDs[i] ) );
                    }
                }
                // Called only after the loop, so it sees the final filtered set of models.
                hectometer.CountPrimitives();
            }

            // LightInstances
            using( ProfileMarker marker = new ProfileMarker( SOLLETRO_ProfilerManager.loadLightInstances ) )
            {
                hectometer.LightInstances = input.ReadObject< List< LightInstance > >();
            }

            return hectometer;
        }

        /// <summary>
        /// Files each second variant's instances under its first variant's key: Crate02 goes to
        /// Crate01, FuelDrum02 to FuelDrum01 and Lockup02 to Lockup01. Instances are appended to an
        /// existing list, or the incoming list is added as the entry. Any other key is added
        /// directly, and Dictionary.Add throws if that key is already present.
        /// </summary>
        static void TEMPORARY_TEST_FlattenToSingleModelsPerSetOfInstances( Hectometer hectometer, KeyValuePair< eModelType, List< ModelInstance > > modelInstance )
        {
            if( modelInstance.Key == eModelType.Crate01 || modelInstance.Key == eModelType.Crate02 )
            {
                if( hectometer.ListsOfModelInstances.ContainsKey( (int) eModelType.Crate01 ) )
                {
                    foreach( ModelInstance model in modelInstance.Value )
                    {
                        // Appends into the list already stored, which may be the list object added
                        // earlier for the other variant.
                        hectometer.ListsOfModelInstances[(int) eModelType.Crate01].Add( model );
                    }
                }
                else
                {
                    hectometer.ListsOfModelInstances.Add( (int) eModelType.Crate01, modelInstance.Value );
                }
            }
            else if( modelInstance.Key == eModelType.FuelDrum01 || modelInstance.Key == eModelType.FuelDrum02 )
            {
                if( hectometer.ListsOfModelInstances.ContainsKey( (int) eModelType.FuelDrum01 ) )
                {
                    foreach( ModelInstance model in modelInstance.Value )
                    {
                        hectometer.ListsOfModelInstances[(int) eModelType.FuelDrum01].Add( model );
                    }
                }
                else
                {
                    hectometer.ListsOfModelInstances.Add( (int) eModelType.FuelDrum01, modelInstance.Value );
                }
            }
            else if( modelInstance.Key == eModelType.Lockup01 || modelInstance.Key == eModelType.Lockup02 )
            {
                if( hectometer.ListsOfModelInstances.ContainsKey( (int) eModelType.Lockup01 ) )
                {
                    foreach( ModelInstance model in modelInstance.Value )
                    {
                        hectometer.ListsOfModelInstances[(int) eModelType.Lockup01].Add( model );
                    }
                }
                else
                {
                    hectometer.ListsOfModelInstances.Add( (int) eModelType.Lockup01, modelInstance.Value );
                }
            }
            else
            {
                hectometer.ListsOfModelInstances.Add( (int) modelInstance.Key, modelInstance.Value );
            }
        }
    }
}
