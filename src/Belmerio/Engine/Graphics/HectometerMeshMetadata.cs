using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// The hectometer mesh metadata is used to store the world matrix of a hectometer.
    /// </summary>
    public class HectometerMeshMetadata
    {
        public readonly Matrix WorldMatrix;

        /// <summary>
        /// The matrix is stored once and exposed read-only.
        /// </summary>
        public HectometerMeshMetadata(Matrix WorldMatrix)
        {
            this.WorldMatrix = WorldMatrix;
        }
    }
}
