using System.Xml.Serialization;
using Microsoft.Xna.Framework;


namespace Belmerio.Core
{
    public class EnvironmentalState
    {
        static public float WaveHeight = 0.7f;
        static public float WaveRipplesStrength = .04f;
        static public float WaveSpeed = 0.8f;


        static public float WaterAltitude = -4.45f;
        /// <summary>
        /// Evaluated once, in declaration order, when the type initializes: -4.45 + 0.7 × 0.5 =
        /// -4.1. Later changes to WaterAltitude or WaveHeight do not update it.
        /// </summary>
        static public float WaterMaximumAltitude = WaterAltitude + (WaveHeight * 0.5f);
        static public float WaterMaximumLongitude = 982;
        /// <summary>
        /// Same one-time evaluation: -4.45 + 2.1 = -2.35.
        /// </summary>
        static public float HighTideMudAltitude = WaterAltitude + 2.1f;
        static public float UnitCinematicBrightness = 1.0f;

        
        static public float WaveTime;

        public const float DEPTH_TRANSLUCENCY_POWER_CURVE = 10.0f;



        // scale values between min and max duration 
        public float MinimumDuration;
        public float MaximumDuration;

        
        // archetypical properties for this particular state
        public EnvironmentalEffects Effects;
        public EnvironmentalLighting Lighting;
        public eEnvironmentalStateType Current;


        // attributes for general location
        public eIndoorOutdoorState IndoorOutdoorState;
        /// <summary>
        /// Derived only from IndoorOutdoorState: Indoors maps to IMC_Base, and every other value
        /// maps to Desert.
        /// </summary>
        public eLocation Location
        {
            get
            {
                if (IndoorOutdoorState == eIndoorOutdoorState.Indoors)
                {
                    return eLocation.IMC_Base;
                }

                return eLocation.Desert;
            }
        }


        // the water floor is placed below all geometry. The surface geometry renders a shoreline when
        // its altitude is at a minimum. Thus it appears as though we have a body of water when we actually don't.
        public bool WaterIsVisible;
        public float UnitWaterVolume;
        /// <summary>
        /// A new state starts indoors, with the water hidden and its volume at zero.
        /// </summary>
        public EnvironmentalState()
        {
            Effects = new EnvironmentalEffects();
            Lighting = new EnvironmentalLighting();
            Current = eEnvironmentalStateType.Null;

            IndoorOutdoorState = eIndoorOutdoorState.Indoors;
            WaterIsVisible = false;
            UnitWaterVolume = 0.0f;
        }
    }
}
