/*
 * Builds an EnvironmentalEffects record from compiled content by reading floats and Vector3 values
 * one after another. The stream carries no field names, so the order of reads must match the order
 * in which the values were written.
 */
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
    public class EnvironmentalEffectsReader : ContentTypeReader<EnvironmentalEffects>
    {
        /// <summary>
        /// The existingInstance argument is ignored, so every call returns a newly built object.
        /// </summary>
        protected override EnvironmentalEffects Read(ContentReader input, EnvironmentalEffects existingInstance)
        {
            EnvironmentalEffects result = new EnvironmentalEffects();

            result.UnitWindVolume = input.ReadSingle();
            result.UnitRainVolume = input.ReadSingle();
            result.UnitSporesVolume = input.ReadSingle();

            result.FogColor = input.ReadVector3();
            result.FogDensity = input.ReadSingle();
            result.FogPowerCurve = input.ReadSingle();
            result.FogTintFactor = input.ReadSingle();

            result.SaturationFactor = input.ReadSingle();
            result.SaturationTintColor = input.ReadVector3();

            result.UnitFilmGrainAmount = input.ReadSingle();

            result.RainCubeMapFactor = input.ReadSingle();
            result.OvercastCubeMapFactor = input.ReadSingle();
            result.SunshineCubeMapFactor = input.ReadSingle();

            result.WaterColor = input.ReadVector3();
            
            return result;
        }
    }
}
