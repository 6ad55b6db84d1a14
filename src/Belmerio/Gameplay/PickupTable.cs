/*
 * Chooses a random result from a set of results, where each result has a weight that sets its
 * share of the picks. An Initialize overload stores the weights and sums them, and GetRandomResult
 * walks the entries while subtracting weights from a random roll.
 */
using System;
using System.Collections.Generic;

namespace Belmerio.Gameplay
{
    public class PickupTable
    {
        /// <summary>
        /// Each Initialize call adds to this sum without resetting it first.
        /// </summary>
        private int _totalWeight = 0;
        private Dictionary<int, int> _resultsAndWeights = null;

        public void Initialize(Dictionary<int, int> resultsAndWeights)
        {
            foreach (KeyValuePair<int, int> kv in resultsAndWeights)
            {
                _totalWeight += kv.Value;
            }

            _resultsAndWeights = resultsAndWeights;
        }

        public void Initialize(Dictionary<string, int> resultsAndWeights)
        {
            _resultsAndWeights = new Dictionary<int, int>();

            int key;

            foreach (KeyValuePair<string, int> kv in resultsAndWeights)
            {
                _totalWeight += kv.Value;

                // String keys are parsed as ePickupType names and stored by their integer value. A
                // duplicate or unknown name makes Add or Parse throw.
                key = (int)Enum<ePickupType>.Parse(kv.Key);
                _resultsAndWeights.Add(key, kv.Value);
            }
        }

        public int GetRandomResult()
        {
            // The roll falls inside a span of _totalWeight. With the weights {A:3, B:5} and a roll
            // of 6, A takes 3 and leaves 3, and B matches because 3 <= 5.
            int randomResult = MoreMathHelper.GetRandomInteger(_totalWeight);

            int weight;
            foreach (KeyValuePair<int, int> kv in _resultsAndWeights)
            {
                weight = kv.Value;
                if (randomResult <= weight)
                {
                    return kv.Key;
                }
                else
                {
                    randomResult -= weight;
                }
            }

            // Returned only when the roll exceeds every remaining weight or the table is empty.
            return 0;
        }
    }
}
