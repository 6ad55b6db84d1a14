/*
 * Holds paired lookup tables for five pickup sources, each with an int-to-int Amounts map and a
 * string-to-int Types map. The fields start null and are filled by PickupSettingsReader, which
 * builds a fresh instance.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    public class PickupSettings
    {
        public Dictionary<int, int> UrchinAmounts;
        public Dictionary<string, int> UrchinTypes;

        public Dictionary<int, int> AlphaUrchinAmounts;
        public Dictionary<string, int> AlphaUrchinTypes;

        public Dictionary<int, int> EchinodAmounts;
        public Dictionary<string, int> EchinodTypes;

        public Dictionary<int, int> AlphaEchinodAmounts;
        public Dictionary<string, int> AlphaEchinodTypes;

        public Dictionary<int, int> DestroyedNestAmounts;
        public Dictionary<string, int> DestroyedNestTypes;
    }
}
