using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Shading effect for ground geometry.
	/// 
	/// The ground geometry is drawn above the SkyDome and culled by
	/// flagging the zero values written to the stencil buffer with the
	/// SkyDome.
	/// 
	/// Stencil result value must be: 0 to effect the ground.
	/// 
	/// Stencil result value values: 0 - skipped by SkyRenderer
	/// result: 1 - shaded by GroundRenderer
	/// </summary>
	public class FX_GroundRenderer : EffectWrapper
	{
		/// <summary>
		/// The fields of these holders are filled by EffectWrapper from the shader, so each field
		/// name must match a parameter or technique in the Ground effect.
		/// </summary>
		public Params 		Parameters = new Params();
		public Techs 		Techniques = new Techs();

		public FX_GroundRenderer() : base(@"Shaders\Heightmaps\Ground")
		{
		}

		#region Param / Tech Classes

		public class Params
		{
			public EffectParameter 	xAltitudeRange;
			public EffectParameter 	xWorldPosition;
			public EffectParameter 	xView;
			public EffectParameter 	xViewProjection;
			public EffectParameter 	xFarClip;
			public EffectParameter 	xCameraPosition;
			public EffectParameter 	xTexelSizeInUVs;
			public EffectParameter 	xHalfTexelSizeInUVs;
			public EffectParameter 	xHeightOffsetUV;
			public EffectParameter 	xDiffuseOffsetUV;
			public EffectParameter 	xPhysicalUnit;
			public EffectParameter 	xHeightmap;
			public EffectParameter 	xSplatMap;
			public EffectParameter 	xTilingFactor;

			/// <summary>
			/// One texture appears to serve as the parallax map for all ground layers.
			/// </summary>
			public EffectParameter 	xParallaxMultiMap;

			// Parameters for flat ground textures.
			public EffectParameter 	xFlatDiffuseAndNormal1;
			/// <summary>
			/// Flat layers 1 to 3 each have the same four parameters; a new layer needs all four
			/// here and in the shader.
			/// </summary>
			public EffectParameter 	xFlatBlueFactor1;
			public EffectParameter 	xFlatOffsetRange1;
			/// <summary>
			/// The half range is expected to be half the range, as InstancingHelper computes for
			/// models.
			/// </summary>
			public EffectParameter 	xFlatOffsetHalfRange1;

			public EffectParameter 	xFlatDiffuseAndNormal2;
			public EffectParameter 	xFlatBlueFactor2;
			public EffectParameter 	xFlatOffsetRange2;
			public EffectParameter 	xFlatOffsetHalfRange2;

			public EffectParameter 	xFlatDiffuseAndNormal3;
			public EffectParameter 	xFlatBlueFactor3;
			public EffectParameter 	xFlatOffsetRange3;
			public EffectParameter 	xFlatOffsetHalfRange3;

			// Parameters for sloped ground textures.
			public EffectParameter 	xSlopedDiffuseAndNormal;
			public EffectParameter 	xSlopedBlueFactor;
			public EffectParameter 	xSlopedOffsetRange;
			public EffectParameter 	xSlopedOffsetHalfRange;

			// Parameters for water.
			public EffectParameter 	xWaterTideAltitude;
			public EffectParameter 	xWetColorAndSpecularIntensity;
			public EffectParameter 	xGroundSpecularIntensity;
			public EffectParameter 	xSpecularPower;
		}

		public class Techs
		{
			public EffectTechnique 	DrawGroundLowQualityTechnique;
			public EffectTechnique 	DrawGroundHighQualityTechnique;
		}

		#endregion
	}
}
