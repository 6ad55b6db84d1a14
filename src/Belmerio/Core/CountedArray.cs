using System;

namespace Belmerio.Core
{
    /// <summary>
    /// CountedArray is a class for mitigating the disadvantages of Arrays, where it keeps track of
    /// how many slots in the array are actually used. Originally for use with RenderBuffers.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CountedArray<T> where T : new()
    {
        public int Count;
        public T[] Contents;
        /// <summary>
        /// Construct a RenderBuffer
        /// </summary>
        /// <param name="size">Maximum size of array</param>
        public CountedArray(int size)
        {
            Contents = new T[size];
        }
        /// <summary>
        /// Fills every slot from index Count onwards, so it expects Count to be zero, otherwise it
        /// runs off the end.
        /// </summary>
        public void PopulateWithNewObjects()
        {
            foreach (T ignore in Contents)
            {
                Contents[Count++] = new T();
            }
        }
        public void PlaceAtEnd(T value)
        {
            Contents[Count++] = value;
        }
        /// <summary>
        /// Copies only when all of values fit; if they don't, nothing is copied and no error is
        /// raised.
        /// </summary>
        public void PlaceAtEnd(CountedArray<T> values)
        {
            int valuesCount = values.Count;
            int newTotalCount = Count + valuesCount;
            if (newTotalCount <= Contents.Length)
            {
                T[] v = values.Contents;
                for (int i = 0; i < valuesCount; i++)
                {
                    Contents[Count++] = v[i];
                }
            }
        }

        /// <summary>
        /// Entirely clears the RenderBuffer.
        /// </summary>
        public void Flush()
        {
            Count = 0;
        }
    }
}
