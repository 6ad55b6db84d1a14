/*
 * A blackboard section holds three separate int-keyed tables for float, integer and boolean
 * values. The same key can therefore hold a different value in each table.
 */
using System.Collections.Generic;

namespace Belmerio.Core
{
    /// <summary>
    /// All three dictionaries are public fields and are created empty.
    /// </summary>
    public class BlackboardSection
    {
        public Dictionary<int, float> floatEntries = new Dictionary<int, float>();
        public Dictionary<int, int> integerEntries = new Dictionary<int, int>();
        public Dictionary<int, bool> booleanEntries = new Dictionary<int, bool>();
    }
}
