using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Wrapper for rendering full screen effect for
	/// clearing the GBuffers before rendering geometry
	/// deferred.
	/// </summary>
	public class FX_ClearDeferredBuffers : EffectWrapper
	{
		/// <summary>
		/// Field names must match the parameters and techniques of the ClearDeferredBuffers shader
		/// so that EffectWrapper can bind them.
		/// </summary>
		public Params 		Parameters = new Params();
		public Techs 		Techniques = new Techs();

		public FX_ClearDeferredBuffers() : base(@"Shaders\ViewportPass\ClearDeferredBuffers")
		{
		}

		#region Param / Tech Classes

		public class Params
		{
			public EffectParameter 	xDiffuseAndSpecularIntensityClearColor;
			public EffectParameter 	xNormalAndSpecularPowerClearColor;

			/// <summary>
			/// Depth is cleared through its own value, apart from the two colour targets.
			/// </summary>
			public EffectParameter 	xDepthClearValue;

			public EffectParameter 	xHalfTexel;
		}

		public class Techs
		{
			public EffectTechnique 	ClearAll;
		}

		#endregion
	}
}
