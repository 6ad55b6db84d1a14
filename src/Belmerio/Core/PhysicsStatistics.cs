/*
 * Public counters of physics box, cylinder and sphere shapes, plus the memory used by terrain
 * shapes.
 */
namespace Belmerio.Core
{
    public class PhysicsStatistics
    {
        #region Data Members
        public int TotalBoxShapes;
        public int TotalCylinderShapes;
        public int TotalSphereShapes;
        public int TerrainShapeMemory;
        #endregion
    }
}
