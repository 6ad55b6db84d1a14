/*
 * Holds the world content of one block with sides of BREADTH 100, which is SQUARE_METERS 10000.
 * That content is single-sided uber models drawn directly, per-type model-instance lists, and
 * point lights. The lists are filled first and moved by OffsetIntoWorldSpace.
 * ConstructModelInstanceArrays then turns the instanced lists into counted arrays, and
 * ConstructPointLightBatch builds the light batch. Each frame, CacheData must run before
 * DrawSingleSidedUberModels, since drawing reads the cached camera matrices. QueueModelInstances
 * and QueueLights then hand instances and lights on. Random scale and tint come from one static
 * generator reseeded with a fixed seed, so the same input order yields the same variations.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;


namespace Belmerio.Engine.Graphics {
	public class Hectometer {
		private const int DEFAULT_SINGLE_SIDED_UBERMODEL_LIST_CAPACITY = 16;
		/// <summary>
		/// Fixed seed: rebuilding the same instance lists in the same order gives each instance the
		/// same scale and tint.
		/// </summary>
		private const int INSTANCING_SEED = 0;

		/// <summary>
		/// The red, green and blue ranges give the RGB of the tint and the MINIMUM_TINT to
		/// MAXIMUM_TINT range gives its fourth component.
		/// </summary>
		private const float MINIMUM_RED = 0.5f;
		private const float MAXIMUM_RED = 0.7f;
		private const float MINIMUM_GREEN = 0.4f;
		private const float MAXIMUM_GREEN = 0.6f;
		private const float MINIMUM_BLUE = 0.1f;
		private const float MAXIMUM_BLUE = 0.2f;

		private const float MINIMUM_TINT = 0f;
		private const float MAXIMUM_TINT = 0.2f;

		/// <summary>
		/// X and Z share the horizontal range and Y uses the vertical range, so the height varies
		/// independently of the width.
		/// </summary>
		private const float MINIMUM_HORIZONTAL_SCALE = 0.75f;
		private const float MAXIMUM_HORIZONTAL_SCALE = 1.25f;
		private const float MINIMUM_VERTICAL_SCALE = 0.8f;
		private const float MAXIMUM_VERTICAL_SCALE = 1.2f;

		public const int BREADTH = 100;
		public const int SQUARE_METERS = BREADTH * BREADTH;

		/// <summary>
		/// Shared by every Hectometer instance, so building blocks one after another continues or
		/// restarts one sequence.
		/// </summary>
		private static Random _random = new Random(INSTANCING_SEED);



		PointLightBatch _pointLightBatch;
		readonly FX_UberShader _uberShader;
		Matrix _cachedViewMatrix;
		Matrix _cachedViewProjectionMatrix;
		Vector3 _cachedPosition;
		ModelMesh _tempMesh;



		/// <summary>
		/// Keyed by the eModelType value cast to int; each list is read only by
		/// ConstructModelInstanceArrays.
		/// </summary>
		public Dictionary<int, List<ModelInstance>> ListsOfModelInstances;
		public List<UberModel> SingleSidedUberModels;
		public int SingleSidedPrimitiveCount;

		/// <summary>
		/// Stays null until ConstructModelInstanceArrays finds at least one instanced type;
		/// QueueModelInstances checks for that.
		/// </summary>
		public Dictionary<int, CountedArray<ModelInstance>> ModelInstances;
		public List<LightInstance> LightInstances;



		public Hectometer() {
			SingleSidedUberModels = new List<UberModel>(DEFAULT_SINGLE_SIDED_UBERMODEL_LIST_CAPACITY);
			_uberShader = new FX_UberShader();
		}



		#region methods
		public void OffsetIntoWorldSpace(Vector3 worldOffset) {
			OffsetModelsIntoWorldSpace(worldOffset);
			OffsetPointLightsIntoWorldSpace(worldOffset);
		}



		public void ConstructModelInstanceArrays() {
			// Reseeding here makes the random variations depend only on the order in which
			// instances are visited, not on earlier calls.
			_random = new Random(INSTANCING_SEED);
			foreach (KeyValuePair<int, List<ModelInstance>> pair in ListsOfModelInstances) {
				// Lists of non-instanced types are skipped and never reach ModelInstances.
				if (GlobalAccess.IsInstanced((eModelType)pair.Key)) {
					int listCount = pair.Value.Count;
					CountedArray<ModelInstance> instances = new CountedArray<ModelInstance>(listCount);
					GlobalAccess.TheStatisticsManager.LoadedAssets.Models.ModelInstanceArrays++;
					GlobalAccess.TheStatisticsManager.LoadedAssets.Models.ModelInstances += listCount;

					foreach (ModelInstance instance in pair.Value) {
						if (GlobalAccess.IsRandomlyScaled((eModelType)pair.Key)) {
							// A NextDouble of 0.5 on every axis gives a scale of (1.0, 1.0, 1.0),
							// the midpoint of each range.
							instance.ApplyPreScale(ComputeNonUniformScale());
						}
						if (GlobalAccess.IsRandomlyTinted((eModelType)pair.Key)) {
							instance.SetTintColor(ComputeTinting());
						}
						instances.PlaceAtEnd(instance);
					}

					if (ModelInstances == null) {
						ModelInstances = new Dictionary<int, CountedArray<ModelInstance>>();
					}
					// Dictionary.Add throws if the key is already present, so a second call on the
					// same object fails on its first instanced type.
					ModelInstances.Add(pair.Key, instances);
				}
			}
		}



		public void ConstructPointLightBatch() {
			_pointLightBatch = new PointLightBatch();
			_pointLightBatch.ConstuctArray(LightInstances);
		}



		/// <summary>
		/// Copies the camera's view and view-projection matrices and position once, so every mesh
		/// drawn afterwards uses the same camera state.
		/// </summary>
		public void CacheData() {
			CameraData data = GlobalAccess.TheCamera.GetData();
			_cachedViewMatrix = data.ViewMatrix;
			_cachedViewProjectionMatrix = data.ViewProjectionMatrix;
			_cachedPosition = data.Position;
		}



		/// <summary>
		/// Returns the number of models drawn.
		/// </summary>
		public int DrawSingleSidedUberModels() {
			int drawnModelCount = 0;
			if (SingleSidedUberModels != null) {
				PIXHelper.BeginEvent("Hectometer.DrawSingleSidedUberModels()");
				// The count rises for each model, even when none of its meshes carries metadata
				// and nothing is actually drawn.
				for (int i = 0 ; i < SingleSidedUberModels.Count ; i++) {
					DrawMeshes(SingleSidedUberModels[i], SingleSidedUberModels[i].Model);
					drawnModelCount++;
				}
				PIXHelper.EndEvent();
			}
			return drawnModelCount;
		}



		public int QueueModelInstances() {
			int instances = 0;
			PIXHelper.BeginEvent("Hectometer.QueueModelInstances()");
			if (ModelInstances != null) {
				foreach (KeyValuePair<int, CountedArray<ModelInstance>> pair in ModelInstances) {
					GlobalAccess.TheInstancingHelper.QueueModels((eModelType)pair.Key, pair.Value);
					// The return value is the total number of instances over all types, not the
					// number of types.
					instances += pair.Value.Count;
				}
			}
			PIXHelper.EndEvent();

			return instances;
		}



		public int QueueLights() {
			// Throws if ConstructPointLightBatch has not run, because _pointLightBatch is created
			// there.
			_pointLightBatch.Queue();
			return _pointLightBatch.Count;
		}



		public void CountPrimitives() {
			SingleSidedPrimitiveCount = 0;
			foreach (UberModel u in SingleSidedUberModels) {
				// Counts only the first part of the first mesh of each model, and throws if a
				// model has no mesh or no part.
				SingleSidedPrimitiveCount += u.Model.Meshes[0].MeshParts[0].PrimitiveCount;
			}
		}



		void DrawMeshes(UberModel ubermodel, Model model) {
			int count = model.Meshes.Count;
			for (int i = 0 ; i < count ; i++) {
				_tempMesh = model.Meshes[i];
				HectometerMeshMetadata metaData = _tempMesh.Tag as HectometerMeshMetadata;

				// Meshes without a HectometerMeshMetadata tag are skipped; the tags are set by
				// OffsetModelsIntoWorldSpace, so models that have not been offset draw nothing.
				if (metaData != null) {
					ApplyUberShaderParameters(ubermodel, metaData);

					foreach (ModelMeshPart part in _tempMesh.MeshParts) {
						GlobalAccess.TheGame.GraphicsDevice.SetVertexBuffer(part.VertexBuffer);
						GlobalAccess.TheGame.GraphicsDevice.Indices = part.IndexBuffer;
						// Each part binds its own vertex and index buffers, using its vertex
						// offset as the base vertex and its start index into the index buffer.
						GlobalAccess.TheGame.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.VertexOffset, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);
					}
				}
			}
		}



		void ApplyUberShaderParameters(UberModel uberModel, HectometerMeshMetadata metaData) {
			_uberShader.Parameters.DiffuseTexture.SetValue(MaterialHelper.GetDiffuseMap(uberModel.MaterialID));
			_uberShader.Parameters.MultiMapTexture.SetValue(MaterialHelper.GetMultiMap(uberModel.MaterialID));

			_uberShader.Parameters.xView.SetValue(_cachedViewMatrix);
			_uberShader.Parameters.xViewProjection.SetValue(_cachedViewProjectionMatrix);
			_uberShader.Parameters.xCameraPosition.SetValue(_cachedPosition);

			_uberShader.Parameters.xSpecularIntensity.SetValue(MaterialHelper.GetSpecularIntensity(uberModel.MaterialID));
			_uberShader.Parameters.xSpecularPower.SetValue(MaterialHelper.GetSpecularPower(uberModel.MaterialID));
			_uberShader.Parameters.xOffsetRange.SetValue(MaterialHelper.GetParallaxOffsetRange(uberModel.MaterialID));
			// The shader gets both the parallax range and half of it, for example 0.04 and 0.02.
			_uberShader.Parameters.xOffsetHalfRange.SetValue(MaterialHelper.GetParallaxOffsetRange(uberModel.MaterialID) * 0.5f);

			_uberShader.Parameters.xWorld.SetValue(metaData.WorldMatrix);
			_uberShader.Parameters.xAlphaThreshold.SetValue(MaterialHelper.GetAlphaThreshold(uberModel.MaterialID));
			// Far clip and technique are set only on the first call,
			// tagged with the first chunk to draw; later meshes and chunks reuse those values.
			if (_uberShader.Effect.Tag == null) {
				_uberShader.Effect.Tag = this;
				_uberShader.Parameters.xFarClip.SetValue(GlobalAccess.TheCamera.GetData().FarPlane);
				_uberShader.CurrentTechnique = _uberShader.Techniques.WorldDrawTechnique;
			}
			_uberShader.Apply();
		}



		void OffsetModelsIntoWorldSpace(Vector3 worldOffset) {
			Matrix offset = Matrix.CreateTranslation(worldOffset);
			foreach (UberModel m in SingleSidedUberModels) {
				// Each call rebuilds the tag from the bone transform, so repeated calls replace
				// the model offset rather than stacking it.
				foreach (ModelMesh mesh in m.Model.Meshes) {
					// Preserve the hierarchy transform within the model.  Consider the cropping bin model offset.
					mesh.Tag = new HectometerMeshMetadata(mesh.ParentBone.Transform * offset);
				}
			}
		}



		void OffsetPointLightsIntoWorldSpace(Vector3 worldOffset) {
			// Throws if LightInstances is null, so it must be assigned before
			// OffsetIntoWorldSpace.
			for (int i = 0 ; i < LightInstances.Count ; i++) {
				LightInstances[i].AddOffset(worldOffset);
			}
		}



		private static Vector3 ComputeNonUniformScale() {
			return new Vector3(
			GetRandomFloat(MINIMUM_HORIZONTAL_SCALE, MAXIMUM_HORIZONTAL_SCALE),
			GetRandomFloat(MINIMUM_VERTICAL_SCALE, MAXIMUM_VERTICAL_SCALE),
			GetRandomFloat(MINIMUM_HORIZONTAL_SCALE, MAXIMUM_HORIZONTAL_SCALE));
		}



		/// <summary>
		/// Red spans 0.5 to 0.7, green 0.4 to 0.6, blue 0.1 to 0.2 and the fourth component 0 to
		/// 0.2.
		/// </summary>
		private static Vector4 ComputeTinting() {
			return new Vector4(
			GetRandomFloat(MINIMUM_RED, MAXIMUM_RED),
			GetRandomFloat(MINIMUM_GREEN, MAXIMUM_GREEN),
			GetRandomFloat(MINIMUM_BLUE, MAXIMUM_BLUE),
			GetRandomFloat(MINIMUM_TINT, MAXIMUM_TINT));
		}



		/// <summary>
		/// NextDouble returns a value from 0 up to but not including 1, so the result lies in
		/// [minimum, maximum); 0.75 and 1.25 with a draw of 0.5 give 1.0.
		/// </summary>
		public static float GetRandomFloat(float minimum, float maximum) {
			float space = maximum - minimum;
			return minimum + (float)(space * _random.NextDouble());
		}
		#endregion



	}
}
