/*
 * Holds one model type's instance array, which is null while no array is assigned.
 */
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
    public class ModelQueue
    {
        public CountedArray<ModelInstance> ModelInstances;
    }
}
