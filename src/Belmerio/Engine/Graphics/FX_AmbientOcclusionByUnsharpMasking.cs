/*
 * Typed wrapper for the unsharp-masking ambient-occlusion shader at the given content path. The
 * field names in Params and Techs must match that shader's parameter and technique names, because
 * the base class fills them by name through reflection.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.Engine.Graphics {
	public class FX_AmbientOcclusionByUnsharpMasking : EffectWrapper {
		public class Params {
			public EffectParameter xNearClip;
			public EffectParameter xFarClip;
			public EffectParameter xHalfTexel;
			public EffectParameter xDepthMap;
			public EffectParameter xUseNoise;
			public EffectParameter xWidth;
			public EffectParameter xHeight;
			public EffectParameter xNear;
			public EffectParameter xFar;
			public EffectParameter xSampleCount;
			public EffectParameter xRingCount;
			public EffectParameter xRadius;
		}

		public class Techs {
			public EffectTechnique AmbientOcclusionByUnsharpMasking;
		}

		/// <summary>
		/// Both containers are created by field initializers so that they exist before the base
		/// constructor binds them.
		/// </summary>
		public Params Parameters = new Params();
		public Techs Techniques = new Techs();


		public FX_AmbientOcclusionByUnsharpMasking()
			: base("Shaders\\ViewportPass\\AmbientOcclusionByUnsharpMasking") {

		}
	}
}
