using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Settings;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Helps with rendering GPU instanced models and lights.
	/// </summary>
	public class InstancingHelper : IInstancingHelperInterface
	{
		#region Constructor

		/// <summary>
		/// Load the rendering effect.
		/// </summary>
		/// <param name="game">Game.</param>
		public InstancingHelper(Game game)
		{
			_game = game;

			_renderEffect = new FX_UberShader();

			CreateVertexBuffers(game);
		}

		#endregion
	
		#region IDisposable

		/// <summary>
		/// Dispose.
		/// </summary>
		public void Dispose()
		{
			// Each pool holds one buffer per slot, created in the constructor, so every slot is
			// disposed here; calling this twice would dispose them twice.
			foreach (DynamicVertexBuffer vertexBuffer in _modelsVertexBuffer) vertexBuffer.Dispose();
			foreach (DynamicVertexBuffer vertexBuffer in _pointLightVertexBuffer) vertexBuffer.Dispose();
			_renderEffect.Dispose();
		}

		#endregion

		#region API

		/// <summary>
		/// Translucency.
		/// </summary>
		public bool Translucency
		{
			set { _translucency = value; }
		}

		/// <summary>
		/// Choose SetDataOptions.
		/// </summary>
		public void ChooseSetDataOptions()
		{
			// The server never waits on vertical retrace, so Discard is chosen there; NoOverwrite
			// is only chosen when the client synchronizes with vertical retrace.
			if (Context.Current == eContext.Server)
			{
				_setDataOptions = SetDataOptions.Discard;
				return;
			}

			if (SettingsSingleton.Instance.Dev.SynchronizeWithVerticalRetrace == false)
			{
				_setDataOptions = SetDataOptions.Discard;
				return;
			}

			// NoOverwrite writes into a buffer the GPU may still be reading, which relies on the
			// rotating pool never handing back a buffer that is still in use.
			_setDataOptions = SetDataOptions.NoOverwrite;
		}

		/// <summary>
		/// Draw models immediately.
		/// </summary>
		/// <param name="modelType">Model type.</param>
		/// <param name="modelInstances">Model instances.</param>
		public void DrawModels(eModelType modelType, CountedArray<ModelInstance> modelInstances)
		{
			DrawModels(modelType, modelInstances, Vector2.Zero);
		}

		/// <summary>
		/// Draw models immediately.
		/// </summary>
		/// <param name="modelType">Model type.</param>
		/// <param name="modelInstances">Model instances.</param>
		/// <param name="textureOffset">Texture offset.</param>
		public void DrawModels(eModelType modelType, CountedArray<ModelInstance> modelInstances, Vector2 textureOffset)
		{
			// An empty batch returns before the buffer index advances, so no pool slot is used up.
			if (modelInstances.Count == 0) return;

			// Throws when the batch exceeds the 1024 slots each model buffer was created with.
			ValidateVertexBuffer(_modelsVertexBuffer[_activeModelBuffer], modelInstances.Count);

			// Flush device of our vertex buffer before overwriting it.
			// This should not be necessary, but PIX results indicate it is
			// on the Xbox 360.  Tests with InfiniPoints+ did not seem
			// to indicate that the flush was necessary, but the game would
			// often lock-up about 15~20 seconds in - this is much less
			// frequent with the flush invoked.
			FlushVertexBuffer(_game.GraphicsDevice);

			// The instance data must be written before the draw calls below bind this same buffer
			// slot as stream 1.
			_modelsVertexBuffer[_activeModelBuffer].SetData(modelInstances.Contents, 0, modelInstances.Count, _setDataOptions);

			// An unknown model type still uploads data and advances the buffer index, but draws
			// nothing.
			if (ModelManager.theMetaModels.ContainsKey((int)modelType))
			{
				// On the server the tag is cleared for every part, so SetupEffect pushes every
				// material parameter again on each call.
				MetaModel metaModel = ModelManager.theMetaModels[(int)modelType];
			
				// For each mesh of the model

				if (Context.Current == eContext.Server)
				{
					// Use only model parameters on server.
					foreach (ModelMesh mesh in metaModel.model.Meshes)
					{
						foreach (ModelMeshPart meshPart in mesh.MeshParts)
						{
							// Clearing the tag forces the full parameter setup in SetupEffect on
							// every server draw.
							meshPart.Effect.Tag = null;
						
							// Setup the effect for rendering and GPU Instancing.
							SetupEffect(meshPart.Effect, mesh.ParentBone.Index, metaModel, textureOffset);

							// Draw mesh part instances.
							DrawMeshPartInstances(meshPart, modelInstances.Count);
						}
					}
				}
				else
				{
					// Use only 1st model parameter on client.
					ModelMeshPart meshPart = metaModel.model.Meshes[0].MeshParts[0];

					// Setup the effect for rendering and GPU Instancing.
					SetupEffect(meshPart.Effect, metaModel.model.Meshes[0].ParentBone.Index, metaModel, textureOffset);

					// Draw mesh part instances.
					DrawMeshPartInstances(meshPart, modelInstances.Count);
				}
			}

			// Next buffer, loops around if end is reached.
			if (++_activeModelBuffer >= MODELS_VERTEX_BUFFER_COUNT) _activeModelBuffer = 0;
		}
			
		/// <summary>
		/// Queue a model adding its instances to the
		/// end of the instance queue for that model type.
		/// </summary>
		public void QueueModels(eModelType modelType, CountedArray<ModelInstance> modelInstances)
		{
			_modelInstanceQueues.Queue(modelType, modelInstances);
		}

		/// <summary>
		/// Draw and flush all the model instances in the
		/// queue for every root model category. (Debris,
		/// Structural, Terrain and Vegetation.)
		/// </summary>
		public void DrawAndFlushModelQueues()
		{
			_modelInstanceQueues.DrawAndFlush();
		}

		/// <summary>
		/// Queue a light adding its data to the
		/// end of the instance queue for LightInstances.
		/// </summary>
		public void QueueLights(CountedArray<LightInstance> lightInstances)
		{
			_lightQueue.PlaceAtEnd(lightInstances);
		}
		
		/// <summary>
		/// Draw and flush all the LightInstances in the queue.
		/// </summary>
		public void DrawAndFlushLightQueue()
		{
			PIXHelper.BeginEvent("InstancingHelper.DrawAndFlushLightQueue()");

			if (_lightQueue.Count == 0)
			{
				PIXHelper.EndEvent();
				return;
			}

			// Throws when the queued lights exceed the MAXIMUM_LIGHT_INSTANCES slots of each light
			// buffer.
			ValidateVertexBuffer(_pointLightVertexBuffer[_activeLightBuffer], _lightQueue.Count);

			// Flush device of our vertex buffer before overwriting it.
			// This should not be necessary, but PIX results indicate it is
			// on the Xbox 360.  Tests with InfiniPoints+ did not seem
			// to indicate that the flush was necessary, but the game would
			// often lock-up about 15~20 seconds in - this is much less
			// frequent with the flush invoked.
			FlushVertexBuffer(_game.GraphicsDevice);
		
			_pointLightVertexBuffer[_activeLightBuffer].SetData(
				_lightQueue.Contents, 0, _lightQueue.Count, _setDataOptions);

			// Indexes directly with no ContainsKey check, so a LightUnit meta model must already
			// have been loaded with its render model.
			MetaModel metaModel = ModelManager.theMetaModels[(int)eModelType.PointLight];

			// We can assume only one mesh and one meshpart
			// because only the sphere is loaded for rendering.
			ModelMesh mesh = metaModel.model.Meshes[0];
			ModelMeshPart meshPart = mesh.MeshParts[0];

			// Setup the instanced vertex buffers.
			_vertexBufferBindings[0] = new VertexBufferBinding(vertexBuffer: meshPart.VertexBuffer, vertexOffset: meshPart.VertexOffset, instanceFrequency: 0);
			// Instance frequency 1 moves this stream forward once per instance, while stream 0
			// repeats the sphere mesh for each one.
			_vertexBufferBindings[1] = new VertexBufferBinding(vertexBuffer: _pointLightVertexBuffer[_activeLightBuffer], vertexOffset: 0, instanceFrequency: 1);

			// Next buffer, loops around if end is reached.
			if (++_activeLightBuffer >= LIGHTS_VERTEX_BUFFER_COUNT) _activeLightBuffer = 0;

			// Set our vertex buffer and index buffers.
			_game.GraphicsDevice.SetVertexBuffers(_vertexBufferBindings);
			_game.GraphicsDevice.Indices = meshPart.IndexBuffer;

			// Setup the render effect for deferred point light.
			Effect effect = meshPart.Effect;

			// The technique is set on every draw, because the light effect does not go through
			// SetupEffect and its tag cache.
			effect.CurrentTechnique = effect.Techniques["HardwareInstancing"];

			// Get camera data per frame.
			CameraData cameraData = GlobalAccess.TheCamera.GetData();

			// Setup shared effect parameters.
			effect.Parameters["xViewProjection"].SetValue(cameraData.ViewProjectionMatrix);
			effect.Parameters["xCameraPosition"].SetValue(cameraData.Position);
			effect.Parameters["xCameraForward"].SetValue(cameraData.Forward);
			effect.Parameters["xFarClip"].SetValue(cameraData.FarPlane);

			// Render targets per draw.
			effect.Parameters["xNormalMap"].SetValue(SOLLETRO_DeferredRenderer.RenderTargets.Normal);
			effect.Parameters["xDepthMap"].SetValue(SOLLETRO_DeferredRenderer.RenderTargets.Depth);
			effect.Parameters["xDiffuseMap"].SetValue(SOLLETRO_DeferredRenderer.RenderTargets.Diffuse);
			// The light pass samples the G-buffer targets written earlier in the frame, so it has
			// to run after geometry is drawn.
			effect.Parameters["xHalfTexel"].SetValue(DeferredRenderTargets.LIGHT_BUFFER_HALF_TEXEL);

			effect.CurrentTechnique.Passes[0].Apply();

			// Draw the instances.
			_game.GraphicsDevice.DrawInstancedPrimitives(
				PrimitiveType.TriangleList,
				// baseVertex
				0,
				// minVertexIndex
				0,
				// numVertices
				meshPart.NumVertices,
				// startIndex
				meshPart.StartIndex,
				// primitiveCount
				meshPart.PrimitiveCount,
				// instanceCount
				_lightQueue.Count);

			// The queue is only emptied after the draw, so lights queued between draws all go into
			// one call.
			_lightQueue.Flush();

			PIXHelper.EndEvent();
		}

		#endregion

		#region Constants

		/// <summary>
		/// A model buffer is used up by every DrawModels call that is not empty, so 56 is the
		/// number of such calls before a slot is written again.
		/// </summary>
		const int MODELS_VERTEX_BUFFER_COUNT = 56;
		/// <summary>
		/// A light buffer is used up on every non-empty light flush, which rotates through 16
		/// slots.
		/// </summary>
		const int LIGHTS_VERTEX_BUFFER_COUNT = 16;
		/// <summary>
		/// This is also the capacity of _lightQueue, so the queue and each light buffer hold the
		/// same number of instances.
		/// </summary>
		const int MAXIMUM_LIGHT_INSTANCES = 512;

		#endregion

		#region Create Vertex Buffer

		/// <summary>
		/// Create shared vertex buffers for Models and Lights.
		/// Model instance data will be held in one buffer; Light
		/// instance data will be held in the other.
		/// 
		/// We need a pool of dynamic vertex buffers because buffers
		/// are swapped out after top of frame (TOF) on the Xbox 360.
		/// We do not want to force PIX to synchronize.
		/// 
		/// </summary>
		/// <param name="game">Game. For use in getting the graphics device.</param>
		private void CreateVertexBuffers(Game game)
		{
			for (int activeBufferIndex = 0; activeBufferIndex < MODELS_VERTEX_BUFFER_COUNT; activeBufferIndex++)
			{
				// MAXIMUM_MODEL_INSTANCES is also the capacity that ValidateVertexBuffer names in its
				// message.
				_modelsVertexBuffer[activeBufferIndex] = new DynamicVertexBuffer(
					game.GraphicsDevice,
					typeof(ModelInstance),
					ModelInstanceQueues.MAXIMUM_MODEL_INSTANCES,
					BufferUsage.WriteOnly);
			}
	
			for (int activeBufferIndex = 0; activeBufferIndex < LIGHTS_VERTEX_BUFFER_COUNT; activeBufferIndex++)
			{
				_pointLightVertexBuffer[activeBufferIndex] = new DynamicVertexBuffer(
					game.GraphicsDevice,
					typeof(LightInstance),
					MAXIMUM_LIGHT_INSTANCES,
					BufferUsage.WriteOnly);
			}
		}

		#endregion

		#region Setup Effect

		/// <summary>
		/// Set shared parameters between mesh parts.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="parentBoneIndex">Parent bone index.</param>
		/// <param name="metaModel">MetaModel.</param>
		/// <param name="textureOffset">Texture offset.</param>
		private void SetupEffect(Effect effect, int parentBoneIndex, MetaModel metaModel, Vector2 textureOffset)
		{
			// Get camera data per frame.
			CameraData cameraData = GlobalAccess.TheCamera.GetData();

			// Setup shared effect parameters.
			effect.Parameters["xView"].SetValue(cameraData.ViewMatrix);
			effect.Parameters["xViewProjection"].SetValue(cameraData.ViewProjectionMatrix);
			effect.Parameters["xCameraPosition"].SetValue(cameraData.Position);
			effect.Parameters["xTextureOffset"].SetValue(textureOffset);

			// Only update the Tag the first frame it is loaded.
			if (effect.Tag == null)
			{
				// Reference meta model in case of updates.
				effect.Tag = metaModel;

				// The alpha threshold picks the technique: translucency wins, then a threshold
				// above zero selects boolean alpha testing.
				float alphaThreshold = MaterialHelper.GetAlphaThreshold(metaModel.MaterialId);

				// Because of the tag check, the translucency flag only takes effect the first time
				// an effect is set up, except on the server where the tag is cleared.
				if (this._translucency) effect.CurrentTechnique = effect.Techniques["TranslucentHardwareInstancingTechnique"];
				else if (alphaThreshold > 0) effect.CurrentTechnique = effect.Techniques["HardwareInstancingBooleanAlphaTechnique"];
				else effect.CurrentTechnique = effect.Techniques["HardwareInstancingTechnique"];

				// World is previously computed from bone transforms.
				// Texcoords for each vertex are scaled [0..tiling factor] for each instance.
				effect.Parameters["xWorld"].SetValue(metaModel.bones[parentBoneIndex]);
				// The far clip is cached with the tag, so it is not updated if the camera far
				// plane changes later.
				effect.Parameters["xFarClip"].SetValue(cameraData.FarPlane);
				effect.Parameters["xSpecularIntensity"].SetValue(MaterialHelper.GetSpecularIntensity(metaModel.MaterialId));
				effect.Parameters["xSpecularPower"].SetValue(MaterialHelper.GetSpecularPower(metaModel.MaterialId));
				effect.Parameters["xOffsetRange"].SetValue(MaterialHelper.GetParallaxOffsetRange(metaModel.MaterialId));
				// Example: an offset range of 0.04 gives a half range of 0.02.
				effect.Parameters["xOffsetHalfRange"].SetValue(MaterialHelper.GetParallaxOffsetRange(metaModel.MaterialId) * 0.5f);
				effect.Parameters["xAlphaThreshold"].SetValue(MaterialHelper.GetAlphaThreshold(metaModel.MaterialId));
				effect.Parameters["xSelfEmissiveScale"].SetValue(MaterialHelper.GetSelfEmissiveScale(metaModel.MaterialId));
			}
			
			// Apply must come after all parameters are set, so the values are committed for the
			// draw that follows.
			effect.CurrentTechnique.Passes[0].Apply();
		}
		#endregion

		#region Draw Mesh Part Instances
	
		/// <summary>
		/// Draw mesh part instances.
		/// </summary>
		/// <param name="meshPart">Mesh part.</param>
		/// <param name="count">Count.</param>
		private void DrawMeshPartInstances(ModelMeshPart meshPart, int count)
		{
			// Setup the instanced vertex buffers.
			_vertexBufferBindings[0] = new VertexBufferBinding(
				vertexBuffer: meshPart.VertexBuffer, vertexOffset: meshPart.VertexOffset, instanceFrequency: 0);
		   
			// Uses the current _activeModelBuffer, so this must run before DrawModels advances the
			// index.
			_vertexBufferBindings[1] = new VertexBufferBinding(
				vertexBuffer: _modelsVertexBuffer[_activeModelBuffer], vertexOffset: 0, instanceFrequency: 1);

			// Set our vertex buffers and indices.
			_game.GraphicsDevice.SetVertexBuffers(_vertexBufferBindings);
			_game.GraphicsDevice.Indices = meshPart.IndexBuffer;

			// Draw the instances.
			_game.GraphicsDevice.DrawInstancedPrimitives(
				PrimitiveType.TriangleList,
				// baseVertex
				0,
				// minVertexIndex
				0,
				// numVertices
				meshPart.NumVertices,
				// startIndex
				meshPart.StartIndex,
				// primitiveCount
				meshPart.PrimitiveCount,
				// instanceCount
				count);
		}

		#endregion

		#region Utility

		/// <summary>
		/// Parameter validation.
		/// </summary>
		/// <param name="vertexBuffer">Vertex buffer.</param>
		/// <param name="requiredCount">Required count.</param>
		private static void ValidateVertexBuffer(DynamicVertexBuffer vertexBuffer, Int32 requiredCount)
		{
			// VertexCount is the capacity the buffer was created with, so exactly reaching it is
			// still allowed.
			if (requiredCount > vertexBuffer.VertexCount)
			{
				string status = "Too many instances (" + requiredCount +
					"), increase the size of MAXIMUM_MODEL_INSTANCES(" + ModelInstanceQueues.MAXIMUM_MODEL_INSTANCES + ").";
						
				throw new ArgumentOutOfRangeException("vertexBuffer", status);
			}
		}

		/// <summary>
		/// Flush the device of our vertex buffer before overwriting it.
		/// This should not be necessary, but PIX results indicate it is
		/// on the Xbox 360. Tests with InfiniPoints+ did not seem
		/// to indicate that the flush was necessary, but the game would
		/// often lock-up about 15~20 seconds in - this is much less
		/// frequent with the flush invoked.
		/// </summary>
		private static void FlushVertexBuffer(GraphicsDevice graphicsDevice)
		{
			// Unbinding every stream means the buffer SetData is about to write to is no longer
			// bound to the device.
			graphicsDevice.SetVertexBuffers(null);
		}

		#endregion

		#region Private Data
		private readonly Game _game;
		private int _activeModelBuffer;
		private int _activeLightBuffer;

		private readonly FX_UberShader _renderEffect;
		/// <summary>
		/// Read only inside SetupEffect when an effect has no tag yet.
		/// </summary>
		private Boolean _translucency;

		// Micro-optimization.
		// http://xboxforums.create.msdn.com/forums/thread/35595.aspx

		private readonly DynamicVertexBuffer[] _modelsVertexBuffer = new DynamicVertexBuffer[MODELS_VERTEX_BUFFER_COUNT];
		/// <summary>
		/// The binding array is reused on every draw so no new array is allocated per call.
		/// </summary>
		private readonly DynamicVertexBuffer[] _pointLightVertexBuffer = new DynamicVertexBuffer[LIGHTS_VERTEX_BUFFER_COUNT];

		/// <summary>
		/// We would´t have to to this if the SetVertexBuffers function accepted an array.
		/// </summary>
		private readonly VertexBufferBinding[] _vertexBufferBindings = new VertexBufferBinding[2];

		// Queue data containing model instance data for rendering.
		private readonly ModelInstanceQueues _modelInstanceQueues = new ModelInstanceQueues();
	
		// LightInstances queued for rendering.
		private readonly CountedArray<LightInstance> _lightQueue = new CountedArray<LightInstance>(MAXIMUM_LIGHT_INSTANCES);

		// Set by ChooseSetDataOptions()
		private SetDataOptions _setDataOptions = SetDataOptions.NoOverwrite;
		#endregion
	}
}
