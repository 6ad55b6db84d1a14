/*
 * Builds a torus mesh by sweeping a circle, whose diameter is the thickness, around a ring of the
 * given diameter in the XZ plane. Each step around the ring places tessellation vertices around
 * the tube. Each vertex also adds two triangles that link it to the next vertex on its own tube
 * circle and on the next circle. The vertex and index lists are then handed to
 * InitializePrimitive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Belmerio.Engine.Graphics {
    public class TorusPrimitive : GeometricPrimitive {
        // API
        public TorusPrimitive(GraphicsDevice graphicsDevice)
            : this(graphicsDevice, 1, 0.333f, 32, 0) {
        }


        /// <summary>
        /// Fewer than 3 steps throws. With the other constructor's defaults (diameter 1, thickness
        /// 0.333, 32 steps) the mesh has 32 × 32 = 1024 vertices and 6 × 1024 = 6144 indices. Its
        /// outer edge then lies 0.5 + 0.1665 from the centre.
        /// </summary>
        public TorusPrimitive(GraphicsDevice graphicsDevice, float diameter, float thickness, int tessellation, float unitAdditiveAlpha) {
            if (tessellation < 3) {
                throw new ArgumentOutOfRangeException("tessellation");
            }

            _unitAdditiveAlpha = unitAdditiveAlpha;

            for (int i = 0; i < tessellation; i++) {
                float outerAngle = i * MathHelper.TwoPi / tessellation;
                // Moves the tube circle out to the ring radius, then rotates it about Y to this
                // step's angle.
                Matrix transformMatrix = Matrix.CreateTranslation(diameter / 2, 0, 0) * Matrix.CreateRotationY(outerAngle);

                for (int j = 0; j < tessellation; j++) {
                    float innerAngle = j * MathHelper.TwoPi / tessellation;
                    float cosInnerAngle = (float)Math.Cos(innerAngle);
                    float sinInnerAngle = (float)Math.Sin(innerAngle);

                    Vector3 normal = new Vector3(cosInnerAngle, sinInnerAngle, 0);
                    // Scaling the unit normal by half the thickness gives a point on the tube
                    // circle, still centred at the origin.
                    Vector3 position = normal * thickness / 2;
                    position = Vector3.Transform(position, transformMatrix);
                    normal = Vector3.TransformNormal(normal, transformMatrix);

                    AddVertex(position, normal);

                    // The modulo wraps the last step back to 0. With tessellation 4, i = 3 gives a
                    // next outer index of 0, which closes the ring.
                    int nextOuterIndex = (i + 1) % tessellation;
                    int nextInnerIndex = (j + 1) % tessellation;

                    // Vertex i * tessellation + j is the one just added, because vertices are
                    // appended outer step by inner step. These indices may point at vertices not
                    // yet added.
                    AddIndex(i * tessellation + j);
                    AddIndex(i * tessellation + nextInnerIndex);
                    AddIndex(nextOuterIndex * tessellation + j);

                    // Second triangle of the same quad.
                    AddIndex(i * tessellation + nextInnerIndex);
                    AddIndex(nextOuterIndex * tessellation + nextInnerIndex);
                    AddIndex(nextOuterIndex * tessellation + j);
                }
            }

            InitializePrimitive(graphicsDevice);
        }
    }
}
