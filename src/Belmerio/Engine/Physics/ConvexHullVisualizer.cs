/*
 * Debug drawer for a convex hull, built around a BasicEffect set up for untextured,
 * vertex-coloured drawing, with a helper that makes half-transparent magenta vertices.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Physics
{
    /// <summary>
    /// Debug class to visualize a ConvexHull physics collision object.
    /// </summary>
    public class ConvexHullVisualizer
    {
        private GraphicsDevice _graphicsDevice;
        private BasicEffect _basicEffect;

        public ConvexHullVisualizer(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
            _basicEffect = new BasicEffect(graphicsDevice);
            // With vertex colours on and texturing off, each vertex's own Color decides its shade.
            _basicEffect.VertexColorEnabled = true;
            _basicEffect.TextureEnabled = false;
            _basicEffect.DiffuseColor = Color.White.ToVector3();
        }

        public void Draw(ConvexHull hull, Matrix view, Matrix projection)
        {
        }

        private VertexPositionColor CreateVertex(Vector3 position)
        {
            VertexPositionColor v = new VertexPositionColor();

            v.Position = position;
            // Full red and blue with no green is magenta, at half alpha.
            v.Color = new Color(1.0f, 0.0f, 1.0f, 0.5f);

            return v;
        }
    }
}
