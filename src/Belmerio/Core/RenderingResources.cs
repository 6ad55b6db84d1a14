using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    /// <summary>
    /// Defines the number and memory of the textures loaded for a single level.
    /// </summary>
    public class TextureStatistics
    {
        /// <summary>
        /// All counts start at zero.
        /// </summary>
        public int    MetaDataTextures;
        public int    MetaDataTextureMemory;
        public int    ModelTextures;
        public int    ModelTextureMemory;
    }

    /// <summary>
    /// Defines the memory and number of rendering components loaded for a single level.
    /// </summary>
    public class ModelStatistics
    {
        public int    SingleSidedUberModels;
        public int    SingleSidedUberModelVertices;
        public int    SingleSidedUberModelIndices;
        public int    ModelInstanceArrays;
        public int    ModelInstances;

        /// <summary>
        /// Capacity 244 matches the keys added below, so filling them causes no resize.
        /// </summary>
        public Dictionary<int, int> TotalVerticesInWorld = new Dictionary<int, int>(244);
        public Dictionary<int, int> TotalIndicesInWorld = new Dictionary<int, int>(244);
        public Dictionary<int, int> TotalModels = new Dictionary<int, int>(244);

        public ModelStatistics()
        {
            InitializeDictionaries();
        }

        private void InitializeDictionaries()
        {
            // Keys 0-243 start at zero so counts can be incremented by index directly; any other
            // key throws KeyNotFoundException on read.
            for (int i = 0; i < 244; ++i)
            {
                TotalVerticesInWorld.Add(i, 0);
                TotalIndicesInWorld.Add(i, 0);
                TotalModels.Add(i, 0);
            }
        }
    }
}
