using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Belmerio
{
    /// <summary>
    /// The most advanced of the advanced collections - handles generic types. Primarily used for the holy 'Battle Road' collection, but
    /// also works for Spells.
    /// </summary>
    public class SmartList<T> : List<T>
    {
        [ContentSerializerIgnore]
        public int Index
        {
            get { return index; }
            // Values outside 0..Count-1 are ignored without error, so Index stays where it was.
            set
            {
                if (value < Count && value > -1)
                {
                    index = value;
                }
            }
        }

        [ContentSerializerIgnore]
        public bool CanCycle { get; set; }

        int index;

        public SmartList()
        {
        }

        public SmartList(int capacity)
        {
            Capacity = capacity;
        }

        /// <summary>
        /// Jump to the previous item.
        /// </summary>
        /// <returns>Ok, if moving to previous was possible.</returns>
        public bool GoToPrevious()
        {
            // When cycling, stepping back from 0 wraps to the last item; on an empty list this
            // leaves index at -1.
            if (CanCycle)
            {
                index = index - 1;
                if (index < 0)
                {
                    index = Count - 1;
                }
                return true;
            }
            if (index > 0)
            {
                index--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Jump to the next item.
        /// </summary>
        /// <returns>Ok, if moving to next was possible.</returns>
        public bool GoToNext()
        {
            // When cycling, stepping past the end wraps to 0; without cycling it stops at the last
            // item and returns false.
            if (CanCycle)
            {
                index = index + 1;
                if (index >= Count)
                {
                    index = 0;
                }
                return true;
            }
            if (index < (Count - 1))
            {
                index++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Go to the very start of the index.
        /// </summary>
        public void GoToStart()
        {
            index = 0;
        }

        /// <summary>
        /// Go to the very end of the index.
        /// </summary>
        public void GoToEnd()
        {
            // An empty list keeps index at 0, so GetCurrent still throws.
            if (Count > 0)
            {
                index = Count - 1;
            }
            else
            {
                index = 0;
            }
            return;
        }

        /// <summary>
        /// Get the current element pointed to by the index.
        /// 
        /// THROWS IF EMPTY! so check before you poke, or put some try/catch's in there.
        /// </summary>
        /// <returns></returns>
        public T GetCurrent()
        {
            return this[index];
        }
    }
}
