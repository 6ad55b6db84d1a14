/*
 * Groups model instances by model type into per-type queues. Each queue is backed by one of 56
 * preallocated arrays of 1024 instances. EnsureAvailableQueue hands the arrays out from the pool
 * in order. Once all 56 are in use, the next call draws every queue through the instancing helper,
 * flushes them, detaches their arrays and resets the pool counter. DrawAndFlush can also be called
 * directly to submit the batch.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Stores queues of model instances to render.
    /// These queues represent an instancing batch.
    /// Specific interface for the InstancingHelper class.
    /// </summary>
    public class ModelInstanceQueues
    {
        public const int MAXIMUM_QUEUES         = 56;
        public const int MAXIMUM_MODEL_INSTANCES = 1024;

        /// <summary>
        /// Counts the pool arrays handed out since the last flush; it is also the index of the next
        /// free array.
        /// </summary>
        private int _activeModelInstancesArrayCount;

        private readonly CountedArray<ModelInstance>[]   _modelInstancesArrays  = new CountedArray<ModelInstance>[MAXIMUM_QUEUES];
        private readonly Dictionary<int, ModelQueue>     _queueDictionary       = new Dictionary<int, ModelQueue>();

        public ModelInstanceQueues()
        {
            for (int i = 0; i < MAXIMUM_QUEUES; i++)
            {
                _modelInstancesArrays[i] = new CountedArray<ModelInstance>(MAXIMUM_MODEL_INSTANCES);
            }
        }

        public void Queue(eModelType modelType, CountedArray<ModelInstance> modelInstances)
        {
            EnsureAvailableQueue(modelType);

            // EnsureAvailableQueue has just run, so the key exists here and ModelInstances has
            // been assigned.
            ModelQueue rModelQueue = _queueDictionary[(int)modelType];
            rModelQueue.ModelInstances.PlaceAtEnd(modelInstances);
        }

        public void EnsureAvailableQueue(eModelType modelType)
        {
            // Flushing first resets the count to 0 when the pool is exhausted, so
            // AllocateModelInstanceArray below always finds a free array.
            DrawAndFlushQueuesIfFull();

            if (_queueDictionary.ContainsKey((int)modelType))
            {
                ModelQueue rModelQueue = _queueDictionary[(int)modelType];

                // A queue that was flushed keeps its dictionary entry but has null instances, so
                // it is given a fresh array.
                if (rModelQueue.ModelInstances == null)
                {
                    rModelQueue.ModelInstances = AllocateModelInstanceArray();
                }
            }
            else
            {
                _queueDictionary.Add((int)modelType, new ModelQueue());

                ModelQueue rModelQueue = _queueDictionary[(int)modelType];
                rModelQueue.ModelInstances = AllocateModelInstanceArray();
            }
        }

        public void DrawAndFlush()
        {
            PIXHelper.BeginEvent("InstancingHelper.DrawAndFlushModelQueues()");

            // Entries are never removed, so types queued in earlier batches stay in the dictionary
            // with null instances and are skipped here.
            foreach (KeyValuePair<int, ModelQueue> current in _queueDictionary)
            {
                ModelQueue queue = current.Value;

                if (queue.ModelInstances != null)
                {
                    GlobalAccess.TheInstancingHelper.DrawModels((eModelType)current.Key, queue.ModelInstances);
                    queue.ModelInstances.Flush();
                    // Detaching the array returns it to the pool, which is handed out again from
                    // index 0 after the count is reset below.
                    queue.ModelInstances = null;
                }
            }

            _activeModelInstancesArrayCount = 0;

            PIXHelper.EndEvent();
        }

        private void DrawAndFlushQueuesIfFull()
        {
            if (_activeModelInstancesArrayCount >= MAXIMUM_QUEUES)
            {
                DrawAndFlush();
            }
        }

        private CountedArray<ModelInstance> AllocateModelInstanceArray()
        {
            // Returns null when the pool is exhausted; EnsureAvailableQueue flushes first, so the
            // count is below 56 when it calls this.
            if (_activeModelInstancesArrayCount < MAXIMUM_QUEUES)
            {
                return _modelInstancesArrays[_activeModelInstancesArrayCount++];
            }
            else
            {
                return null;
            }
        }
    }
}
