using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
    public enum eEnvironmentalStateType
    {
        /// <summary>
        /// Null comes first so a default-initialized field reads as "no environment set".
        /// </summary>
        Null,
        IndoorsProcessingDepot,
        IndoorsTheRuins,

        OutdoorsBrightSky,
        OutdoorsCloudy,
        OutdoorsPinkHorizon,
        OutdoorsDesertDustGentle,
        OutdoorsDesertDustStrong,
        OutdoorsFetidSpores,
        OutdoorsRainGentle,
        OutdoorsRainStrong,
        OutdoorsSunshine,

        // This needs to be the last entry of the enum so the count of the total number of
        // elements in the enum will be correct.
        TOTAL
    }
}
