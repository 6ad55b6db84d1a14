/*
 * Holds wind, rain and spore volumes plus fog, saturation, film grain, water colour and cube-map
 * settings, all with defaults filled in when an instance is created. The three cube-map factors
 * default to 0.33, 0.34 and 0.33, which sum to 1. Each of the three transform matrices is built
 * once per instance from yaw, pitch and roll constants given in degrees and converted to radians.
 */
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    public class EnvironmentalEffects
    {
        public float UnitWindVolume;
        public float UnitRainVolume;
        public float UnitSporesVolume;

        public float MostSignificantVisualEffectIntensity;
        public eVisualEffect MostSignificantVisualEffect = eVisualEffect.EnvironmentDesertDust01;
        public Vector3 FogColor = new Vector3(0.35f, 0.35f, 0.6f);
        public float FogDensity = 1.0f;
        public float FogPowerCurve = 2.0f;
        public float FogTintFactor = 2.4f; // rain offset fog color towards cool blueish-green

        public float SaturationFactor = 0.85f;
        public Vector3 SaturationTintColor = new Vector3(1, 1, 1);

        public float UnitFilmGrainAmount = 0.15f;

        public float RainCubeMapFactor = 0.33f;
        public float OvercastCubeMapFactor = 0.34f;
        public float SunshineCubeMapFactor = 0.33f;

        // stretching factors
        static float RAIN_YAW = 75;
        /// <summary>
        /// Pitch and roll are zero in all three sets, so each matrix is a pure yaw rotation: 75
        /// degrees for rain and sunshine, 35 for overcast.
        /// </summary>
        static float RAIN_PITCH = 0;
        static float RAIN_ROLL = 0;

        static float OVERCAST_YAW = 35;
        static float OVERCAST_PITCH = 0;
        static float OVERCAST_ROLL = 0;

        static float SUNSHINE_YAW = 75;
        static float SUNSHINE_PITCH = 0;
        static float SUNSHINE_ROLL = 0;


        public Vector3 WaterColor = new Vector3(0.12f, 0.12f, 0.12f);

        /// <summary>
        /// Static field initializers run before any instance is constructed, so the angle values
        /// are already set when this matrix is built.
        /// </summary>
        public Matrix RainTransformMatrix = Matrix.CreateFromYawPitchRoll(
                                                    MathHelper.ToRadians(RAIN_YAW),
                                                    MathHelper.ToRadians(RAIN_PITCH),
                                                    MathHelper.ToRadians(RAIN_ROLL));

        public Matrix OvercastTransformMatrix = Matrix.CreateFromYawPitchRoll(
                                                    MathHelper.ToRadians(OVERCAST_YAW),
                                                    MathHelper.ToRadians(OVERCAST_PITCH),
                                                    MathHelper.ToRadians(OVERCAST_ROLL));

        public Matrix SunshineTransformMatrix = Matrix.CreateFromYawPitchRoll(
                                                    MathHelper.ToRadians(SUNSHINE_YAW),
                                                    MathHelper.ToRadians(SUNSHINE_PITCH),
                                                    MathHelper.ToRadians(SUNSHINE_ROLL));
    }
}
