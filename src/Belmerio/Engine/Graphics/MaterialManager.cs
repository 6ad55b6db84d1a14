using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Loads and holds the GUI sprite-sheet materials, the outdoor cube maps and the water foam
	/// texture.
	/// </summary>
	public class MaterialManager : IMaterialManagerInterface
	{
		private const string GUI_MATERIALS_PATH_AND_FILENAME = RelativePaths.MetadataMaterialsDirectory + FileNames.GUI_Materials;

		#region Data members

		/// <summary>
		/// One entry per eSpriteMaterial, in that enum's order, so (int)eSpriteMaterial indexes it.
		/// Empty until PreLoad has run.
		/// </summary>
		public static List<MetaMaterial> MetaMaterials = new List<MetaMaterial>();

		public static TextureCube OutdoorRainTextureCube;
		public static TextureCube OutdoorOvercastTextureCube;
		public static TextureCube OutdoorSunshineTextureCube;
		public static Texture2D WaterFoamTexture;

		#endregion

		/// <summary>
		/// The sprite sheet the fonts and the page backgrounds are drawn from.
		/// </summary>
		public Texture2D FontsTexture
		{
			get { return MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap; }
		}

		#region PreLoad

		/// <summary>
		/// Runs once, before the fonts and meta-models are loaded.
		/// </summary>
		public static void PreLoad()
		{
			using (new ProfileMarker(SOLLETRO_ProfilerManager.loadMaterials))
			{
				MetaMaterials = GlobalAccess.TheStewContentManager.Load<List<MetaMaterial>>(GUI_MATERIALS_PATH_AND_FILENAME);

				// Materials naming the same map share one texture.
				Dictionary<string, Texture2D> diffuseMaps = new Dictionary<string, Texture2D>();
				Dictionary<string, Texture2D> normalMaps = new Dictionary<string, Texture2D>();
				foreach (MetaMaterial metaMaterial in MetaMaterials)
				{
					metaMaterial.Load(diffuseMaps, normalMaps);
				}

				OutdoorRainTextureCube = GlobalAccess.TheStewContentManager.Load<TextureCube>(RelativePaths.OutdoorRainCubeMapDirectory + FileNames.OutdoorRainCubemap);
				OutdoorOvercastTextureCube = GlobalAccess.TheStewContentManager.Load<TextureCube>(RelativePaths.OutdoorOvercastCubeMapDirectory + FileNames.OutdoorOvercastCubemap);
				OutdoorSunshineTextureCube = GlobalAccess.TheStewContentManager.Load<TextureCube>(RelativePaths.OutdoorSunshineCubeMapDirectory + FileNames.OutdoorSunshineCubemap);

				WaterFoamTexture = GlobalAccess.TheStewContentManager.Load<Texture2D>(RelativePaths.WaterMapsDirectory + FileNames.FoamTexturemap);
			}
		}

		#endregion
	}
}
