/*
 * Holds the fixed-size render targets of a deferred renderer along with the half-texel offsets
 * that match their sizes. CreateRenderTargets allocates every target on the given GraphicsDevice
 * and groups the first three into one binding array, so a single multiple-render-target pass can
 * write all three. Dispose releases the targets and expects CreateRenderTargets to have run first,
 * because every target field is null until then.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
	public class DeferredRenderTargets
	{
		#region Fields

		public static readonly int BUFFERS_WIDTH = 1024;
		public static readonly int BUFFERS_HEIGHT = 576;
		/// <summary>
		/// For 1024 by 576 this is about (0.000488, 0.000868); shifting texture coordinates by it
		/// lands samples on texel centres.
		/// </summary>
		public static readonly Vector2 BUFFERS_HALF_TEXEL = new Vector2(0.5f / BUFFERS_WIDTH, 0.5f / BUFFERS_HEIGHT);

		static readonly int LIGHT_BUFFER_WIDTH = BUFFERS_WIDTH;
		static readonly int LIGHT_BUFFER_HEIGHT = BUFFERS_HEIGHT;
		public static readonly Vector2 LIGHT_BUFFER_HALF_TEXEL = new Vector2(0.5f / LIGHT_BUFFER_WIDTH, 0.5f / LIGHT_BUFFER_HEIGHT);

		public static readonly int AO_BUFFER_WIDTH = BUFFERS_WIDTH;
		public static readonly int AO_BUFFER_HEIGHT = BUFFERS_HEIGHT;
		public static readonly Vector2 AO_BUFFER_HALF_TEXEL = new Vector2(0.5f / AO_BUFFER_WIDTH, 0.5f / AO_BUFFER_HEIGHT);

		/// <summary>
		/// Only the width is halved, giving 512 by 576, so this target's half texel in X is twice
		/// that of the full buffers while Y stays the same.
		/// </summary>
		public static readonly int AO_SMALL_BUFFER_WIDTH = BUFFERS_WIDTH / 2;
		public static readonly int AO_SMALL_BUFFER_HEIGHT = BUFFERS_HEIGHT;
		public static readonly Vector2 AO_SMALL_BUFFER_HALF_TEXEL = new Vector2(0.5f / AO_SMALL_BUFFER_WIDTH, 0.5f / AO_SMALL_BUFFER_HEIGHT);

		public RenderTarget2D Diffuse;
		public RenderTarget2D Normal;
		public RenderTarget2D Depth;
		public RenderTarget2D Light;
		public RenderTarget2D Combine;
		public RenderTarget2D AmbientOcclusion;
		public RenderTarget2D AmbientOcclusionSmall;
		public RenderTarget2D Final;
		public RenderTargetBinding[] GBufferTargetBinding;

		#endregion Fields

		#region Methods

		public void CreateRenderTargets(GraphicsDevice graphicsDevice)
		{
			Diffuse = new RenderTarget2D(graphicsDevice, BUFFERS_WIDTH, BUFFERS_HEIGHT, false, SurfaceFormat.Color, DepthFormat.Depth24);
			Normal = new RenderTarget2D(graphicsDevice, BUFFERS_WIDTH, BUFFERS_HEIGHT, false, SurfaceFormat.Color, DepthFormat.None);
			// Stores one 32-bit float per texel and, like both ambient occlusion targets, is
			// created with mipmaps.
			Depth = new RenderTarget2D(graphicsDevice, BUFFERS_WIDTH, BUFFERS_HEIGHT, true, SurfaceFormat.Single, DepthFormat.None);
			// Array order sets which shader output goes where: output 0 to Diffuse, 1 to Normal, 2
			// to Depth. The pass uses the Depth24 depth buffer created with Diffuse, as the first
			// bound target, since the other two have none.
			GBufferTargetBinding = new RenderTargetBinding[] { Diffuse, Normal, Depth };
			// Rgba1010102 gives 10 bits per colour channel and 2 bits for alpha.
			Light = new RenderTarget2D(graphicsDevice, LIGHT_BUFFER_WIDTH, LIGHT_BUFFER_HEIGHT, false, SurfaceFormat.Rgba1010102, DepthFormat.None);
			Combine = new RenderTarget2D(graphicsDevice, BUFFERS_WIDTH, BUFFERS_HEIGHT, false, SurfaceFormat.Color, DepthFormat.None);
			AmbientOcclusion = new RenderTarget2D(graphicsDevice, AO_BUFFER_WIDTH, AO_BUFFER_HEIGHT, true, SurfaceFormat.Alpha8, DepthFormat.None);
			AmbientOcclusionSmall = new RenderTarget2D(graphicsDevice, AO_SMALL_BUFFER_WIDTH, AO_SMALL_BUFFER_HEIGHT, true, SurfaceFormat.Alpha8, DepthFormat.None);
			Final = new RenderTarget2D(graphicsDevice, BUFFERS_WIDTH, BUFFERS_HEIGHT, false, SurfaceFormat.Color, DepthFormat.Depth24);
		}

		/// <summary>
		/// Releases the eight targets; GBufferTargetBinding only refers to three of them and is not
		/// disposed separately.
		/// </summary>
		public void Dispose()
		{ 
			Diffuse.Dispose();
			Normal.Dispose();
			Depth.Dispose();
			Light.Dispose();
			Combine.Dispose();
			AmbientOcclusion.Dispose();
			AmbientOcclusionSmall.Dispose();
			Final.Dispose();
		}

		#endregion Methods
	}
}
