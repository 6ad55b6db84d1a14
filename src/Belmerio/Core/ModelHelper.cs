using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
    public class ModelHelper
    {
        /// <summary>
        /// Returns an axis-aligned box in model space enclosing every vertex position after its
        /// mesh's parent bone transform; absoluteBones must be indexed by bone index.
        /// </summary>
        public static BoundingBox ComputeBoundingBox(Model model, Matrix[] absoluteBones)
        {
            // Starts inverted (min at MaxValue, max at MinValue) so the first merged vertex
            // defines the box; a model with no vertices returns this inverted box.
            var modelBound = new BoundingBox(new Vector3(float.MaxValue), new Vector3(float.MinValue));

            foreach (var mesh in model.Meshes)
            {
                foreach (var part in mesh.MeshParts)
                {
                    // get the number of bytes from the start of one vertex to the start of the next vertex
                    int vertexStride = part.VertexBuffer.VertexDeclaration.VertexStride;

                    // get the number of bytes in the vertex information
                    int vertexDataSizeInBytes = part.NumVertices * vertexStride;

                    // how many bytes does a float contain
                    int floatSize = sizeof(float);

                    // we create a floating point array to store our vertex information
                    var vertexData = new float[vertexDataSizeInBytes / floatSize];

                    part.VertexBuffer.GetData<float>(part.VertexOffset * vertexStride, vertexData, 0, vertexData.Length, floatSize);

                    int totalComponents = vertexDataSizeInBytes / floatSize;
                    // Assumes the position is the first three floats of each vertex and the stride
                    // is a multiple of four bytes; e.g. a 32-byte stride steps 8 floats per
                    // vertex.
                    int componentsBetweenVertices = vertexStride / floatSize;
                    for (int index = 0; index < totalComponents; index += componentsBetweenVertices)
                    {
                        // Transforming by the parent bone puts every mesh in the same model space
                        // before merging.
                        var vertPos = Vector3.Transform(new Vector3(vertexData[index], vertexData[index + 1], vertexData[index + 2]), absoluteBones[mesh.ParentBone.Index]);

                        modelBound = BoundingBox.CreateMerged(modelBound, new BoundingBox(vertPos, vertPos));
                    }
                }
            }

            return modelBound;
        }
    }
}
