using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.CollisionShapes.ConvexShapes;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Responsible for loading meta-models and their associated engine models.
	/// </summary>
	public class ModelManager
	{
		// Start large, this shoud get doubled by the population
		// method if it starts to run out.
		const int 					INITIAL_MODEL_DICTIONARY_SIZE 	= 256;

		// Meta-data containing model info.
		private const string	UBERMODEL_COMPONENT_MODELS_PATH_AND_FILENAME 	= "Metadata\\Models\\UberModelComponentModels";
		/// <summary>
		/// Model types in both files share one dictionary; a type listed in both makes Add throw.
		/// </summary>
		private const string	INSTANCED_MODELS_PATH_AND_FILENAME			 	= "Metadata\\Models\\InstancedModels";

		#region PreLoad

		public static void PreLoad(Game game)
		{
			using (new ProfileMarker(SOLLETRO_ProfilerManager.loadMetaModels))
			{
				Boolean shouldLoadRenderModels;

				// Load server meta data first, this will be used to generate manager data,
				// then load meta-data used by client only.

				// This is OK because, the server and the client are not run at the same time.

				shouldLoadRenderModels = false;

				// The component models are loaded first and without render models, so they only
				// get convex shapes.
				LoadModels(UBERMODEL_COMPONENT_MODELS_PATH_AND_FILENAME, shouldLoadRenderModels);

				shouldLoadRenderModels = true;

				LoadModels(INSTANCED_MODELS_PATH_AND_FILENAME, shouldLoadRenderModels);
			}
		}

		#endregion

		#region Convex Shape

		/// <summary>
		/// Return a convex shape.
		/// </summary>
		/// <returns>World aligned.</returns>
		public ConvexShape GetConvexShape(eModelType modelType)
		{
			// Throws KeyNotFoundException for a type that was never loaded, unlike
			// CreateCollidable.
			return theMetaModels[ (int) modelType].convexShape;
		}

		#endregion

		#region Collidable

		/// <summary>
		/// Get a collidable for the specified model type.
		/// </summary>
		public static ConvexCollidable CreateCollidable(eModelType modelType, ModelInstance modelInstance)
		{
			if (theMetaModels.ContainsKey((int)modelType))
			{
				return ModelManager.theMetaModels[(int) modelType].CreateCollidable(modelInstance);
			}

			// Returns null for an unknown model type, so callers have to check for it.
			return null;
		}

		#endregion

		#region Vertex and Index count

		/// <summary>
		/// Return vertex and index count for the specified model type.
		/// </summary>
		/// <param name="modelType">Model type.</param>
		/// <param name="vertexCount">Vertex count.</param>
		/// <param name="indexCount">Index count.</param>
		public static void ComputeVertexAndIndexCount(eModelType modelType, out int vertexCount, out int indexCount)
		{
			vertexCount = 0;
			indexCount = 0;

			foreach(ModelMesh mesh in theMetaModels[(int) modelType].model.Meshes)
			{
				foreach(ModelMeshPart meshPart in mesh.MeshParts)
				{
					vertexCount += meshPart.NumVertices;
				}

				// Each mesh counts the index buffer of its first part only, which assumes all
				// parts of a mesh share that buffer.
				indexCount += mesh.MeshParts[0].IndexBuffer.IndexCount;
			}
		}

		#endregion

		#region Load models

		/// <summary>
		/// Load models from the specified resource
		/// path and file name.  Load rendering items
		/// if indicated.  This will initially load the
		/// Ubermodel, then load the instanced model
		/// set.
		/// </summary>
		private static void LoadModels(string pathAndFileName, bool shouldLoadRenderModels)
		{
			// Load Overworld meta model.
			MetaModelDictionary metaModelDictionary = GlobalAccess.TheStewContentManager.Load<MetaModelDictionary>(pathAndFileName);

			// Convex shapes are always created.
			Dictionary<string, MetaModel> metaModels = metaModelDictionary.MetaModels;

			eModelType key;

			foreach (string uncastKey in metaModels.Keys)
			{
				// Every key must parse as an eModelType name.
				key = Enum<eModelType>.Parse(uncastKey);

				// Compute convex shapes for all stored meta models.
				metaModels[uncastKey].ComputeConvexShape();		
				
				// Add it to the interface for this class to mantain.
				theMetaModels.Add((int) key, metaModels[uncastKey]);

				// Only load actual rendering artifacts on the client side.
				if (shouldLoadRenderModels)
				{
					// Render models are loaded only for the instanced set, so component-model
					// entries keep model and bones null.
					LoadModel(key);

					CountPrimitives(key);
				}
			}	
		}

		#endregion

		#region Load engine model per metamodel entry

		/// <summary>
		/// Loads the specified model key.
		/// </summary>
		/// <param name="key">Key.</param>
		private static void LoadModel(eModelType key)
		{
			// The model must be loaded before the bone array below can be sized from it.
			theMetaModels[(int) key].model = GlobalAccess.TheStewContentManager.Load<Model>(theMetaModels[(int) key].File);

			theMetaModels[(int) key].bones = new Microsoft.Xna.Framework.Matrix[theMetaModels[(int) key].model.Bones.Count];
			// Absolute transforms include the parent bones, so SetupEffect can use one matrix as
			// xWorld.
			theMetaModels[(int) key].model.CopyAbsoluteBoneTransformsTo(theMetaModels[(int) key].bones);
		}

		#endregion

		#region Count primitives

		/// <summary>
		/// Count primitives for the specifed key.
		/// </summary>
		/// <param name="key">Key.</param>
		private static void CountPrimitives(eModelType key)
		{
			foreach (ModelMesh mesh in theMetaModels[(int) key].model.Meshes)
			{
				foreach (ModelMeshPart meshPart in mesh.MeshParts)
				{
					// This adds to PrimitiveCount without resetting it, so calling it twice for
					// the same key counts the primitives twice.
					theMetaModels[(int) key].PrimitiveCount += meshPart.PrimitiveCount;
				}					
			}			
		}

		#endregion -- CountPrimitives
		
		#region Data members

		/// <summary>
		/// Static and shared by server and client paths; PreLoad is meant to run only once per
		/// process, because a second run would throw on duplicate keys.
		/// </summary>
		public static Dictionary<int, MetaModel> theMetaModels =
			new Dictionary<int, MetaModel>(INITIAL_MODEL_DICTIONARY_SIZE);
		#endregion
	}
}
