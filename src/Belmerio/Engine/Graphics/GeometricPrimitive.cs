/*
 * Base for indexed triangle meshes. A subclass constructor adds vertices and 16-bit indices, then
 * calls InitializePrimitive to copy them into GPU buffers. SLOW_Prepare must run before
 * Draw(Matrix, Color) because it creates the single static BasicEffect shared by every instance
 * and sets its view and projection. Both Draw overloads bind the buffers and issue one indexed
 * draw per effect pass.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
	public abstract class GeometricPrimitive : IDisposable
	{
		#region Fields

		List<VertexPositionNormal> _vertices = new List<VertexPositionNormal>();
		/// <summary>
		/// Stored as ushort to match the SixteenBits index buffer.
		/// </summary>
		List<ushort> indices = new List<ushort>();
        protected float _unitAdditiveAlpha;

        VertexBuffer vertexBuffer;
		IndexBuffer indexBuffer;

		/// <summary>
		/// Shared by all primitives. Draw(Matrix, Color) dereferences it, so it throws if
		/// SLOW_Prepare has not run.
		/// </summary>
		static BasicEffect theBasicEffect;
		Matrix scale = Matrix.Identity;

		#endregion

		#region Methods

        protected GeometricPrimitive() { }

        public void Dispose()
		{
			Dispose(true);
			// Resources are already released, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}

        public static void SLOW_Prepare(GraphicsDevice graphicsDevice, Matrix view, Matrix projection)
        {
            // Created once. Later calls only update View and Projection.
            if (theBasicEffect == null)
            {
                theBasicEffect = new BasicEffect(graphicsDevice);
            }

            // Set the View and Projection properties of the basic effect.
            theBasicEffect.View = view;
            theBasicEffect.Projection = projection;
        }

        public void SetScale(Vector3 scale)
		{
			this.scale = Matrix.CreateScale(scale);
		}

		public void Draw(Matrix world, Color color)
		{
			// Set BasicEffect parameters.
			theBasicEffect.World = scale * world;
			theBasicEffect.DiffuseColor = color.ToVector3();
			// Converts the byte alpha to 0–1, so A = 255 gives 1.
			theBasicEffect.Alpha = color.A / 255f;

			// Draw the model, using BasicEffect.
			Draw(theBasicEffect);
		}

		public void Draw(Effect effect)
		{
			GraphicsDevice graphicsDevice = effect.GraphicsDevice;

			// Set our vertex declaration, vertex buffer, and index buffer.
			graphicsDevice.SetVertexBuffer(vertexBuffer);
			graphicsDevice.Indices = indexBuffer;

			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();

				// A triangle list uses three indices per triangle, so the cuboid's 36 indices give
				// 12 triangles.
				int primitiveCount = indices.Count / 3;

				graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
											_vertices.Count, 0, primitiveCount);
			}
		}

		#endregion

		#region Helpers

		protected void AddVertex(Vector3 position, Vector3 normal)
		{
			_vertices.Add(new VertexPositionNormal(position, normal));
		}

		protected void AddIndex(int index)
		{
			// Rejects indices that cannot fit in 16 bits instead of truncating them.
			if (index > ushort.MaxValue)
                throw new ArgumentOutOfRangeException("index");
			
            indices.Add((ushort)index);
		}

		protected int CurrentVertex
		{
			// The index the next AddVertex call will occupy.
			get { return _vertices.Count; }
		}

		protected void InitializePrimitive(GraphicsDevice graphicsDevice)
		{
			vertexBuffer = new VertexBuffer(graphicsDevice, typeof(VertexPositionNormal), _vertices.Count, BufferUsage.None);
			vertexBuffer.SetData(_vertices.ToArray());

			indexBuffer = new IndexBuffer(graphicsDevice, IndexElementSize.SixteenBits, indices.Count, BufferUsage.None);
			indexBuffer.SetData(indices.ToArray());

            indexBuffer.SetData(indices.ToArray());
		}

		/// <summary>
        /// Allows the <see cref="GeometricPrimitive"/> to attempt to free
        /// resources and perform other cleanup operations before it is
        /// permanently destroyed during garbage collection.
        /// </summary>
		~GeometricPrimitive()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (vertexBuffer != null)
				{
					vertexBuffer.Dispose();
				}

				if (indexBuffer != null)
				{
					indexBuffer.Dispose();
				}

				// Disposes the effect shared by all instances and clears it, so the next
				// SLOW_Prepare builds a new one.
				if (theBasicEffect != null)
				{
					theBasicEffect.Dispose();
					theBasicEffect = null;
				}
			}
		}

		#endregion
	}
}
