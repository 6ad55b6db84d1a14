/*
 * Draws one oversized triangle that covers the whole screen, as a base for full-screen shader
 * passes. The corners sit at (-1,1), (3,1) and (-1,-3) in clip space, so the visible square from
 * -1 to 1 lies wholly inside one triangle. SetUVs rewrites the texture coordinates and uploads all
 * three vertices again; the constructor starts them at 0,0,1,1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.Engine.Graphics {
	public class ViewportPass {
		[System.Serializable]
		public struct ViewportVertex : IVertexType {
			public Vector3 Position;
			public Vector4 TexCoordIndexScale;

			/// <summary>
			/// The position takes 12 bytes, so the Vector4 starts at offset 12 and each vertex is
			/// 28 bytes.
			/// </summary>
			public static readonly VertexDeclaration VERTEX_DECLARATION = new VertexDeclaration(new VertexElement[]
				{
					new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
					new VertexElement(12,VertexElementFormat.Vector4, VertexElementUsage.TextureCoordinate, 0)
				});
			public VertexDeclaration VertexDeclaration {
				get {
					return VERTEX_DECLARATION;
				}
			}



			public ViewportVertex(Vector3 position, Vector4 texCoordIndexScale) {
				Position = position;
				TexCoordIndexScale = texCoordIndexScale;
			}



		}

		protected Game _game;
		protected VertexBuffer _boundingTriangleVertexBuffer;

		ViewportVertex[] _vertices;



		public ViewportPass(Game game) {
			_game = game;

			InitializeVertices();
			InitializeVertexBuffer();
		}



		public virtual void Dispose() {
			_boundingTriangleVertexBuffer.Dispose();
		}



		public void Draw() {
			_game.GraphicsDevice.SetVertexBuffer(_boundingTriangleVertexBuffer);
			_game.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 1);
		}



		private void InitializeVertices() {
			_vertices = new ViewportVertex[] {
				new ViewportVertex(new Vector3(-1f, 1f, 0f),	 new Vector4(0f,		0f,		0.1f,	2f)), // top left
                new ViewportVertex(new Vector3(3f, 1f, 0f),		 new Vector4(2f,		0f,		1.1f, 2f)), // top right
                new ViewportVertex(new Vector3(-1f, -3f, 0f),	 new Vector4(0f,		2f,		3.1f,	2f)) // bottom left
			};
		}



		private void InitializeVertexBuffer() {
			// Holds exactly the three vertices; the buffer is write-only, so the CPU copy in
			// _vertices is kept for later SetUVs calls.
			_boundingTriangleVertexBuffer = new VertexBuffer(_game.GraphicsDevice, typeof(ViewportVertex), 3, BufferUsage.WriteOnly);
			SetUVs(0, 0, 1, 1);
		}



		public void SetUVs(float u, float v, float width, float height) {
			_vertices[0].TexCoordIndexScale.X = u;
			_vertices[0].TexCoordIndexScale.Y = v;
			// The triangle's edges run twice as far as the screen edges, so the width is doubled:
			// SetUVs(0,0,1,1) puts u=2 at x=3, which gives u=1 at the screen edge x=1.
			_vertices[1].TexCoordIndexScale.X = u + width * 2.0f;
			_vertices[1].TexCoordIndexScale.Y = v;
			_vertices[2].TexCoordIndexScale.X = u;
			_vertices[2].TexCoordIndexScale.Y = v + height * 2.0f;
			// The Z and W components set in InitializeVertices are uploaded unchanged along with
			// the new coordinates.
			_boundingTriangleVertexBuffer.SetData(_vertices);
		}



	}
}
