/*
 * Registers a fixed table of named materials keyed by a hash of the lower-cased name, loads their
 * diffuse and multi-map textures through the global content manager when one exists, and answers
 * per-material lookups by that integer ID. PopulateMaterials must run before any getter, because
 * the getters index the dictionary directly and throw KeyNotFoundException for an unregistered ID,
 * while GetID launches the debugger and throws InvalidOperationException for an unknown name.
 * GetTextureCoordinateOffset chooses a texture-coordinate shift from a material's adjustment type
 * and an object's world matrix, combining world-position fractions with random jitter. The
 * remaining methods convert gamma-encoded colors to linear values with a 2.2 power curve.
 */
using System.Collections.Generic;
using Belmerio.SharedEnums.Graphics;
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
	public static class MaterialHelper
	{
#region Constants.

		/// <summary>
		/// Initial dictionary size; the 23 registered entries fit without resizing.
		/// </summary>
		private const int MATERIALS_CAPACITY = 64;

		/// <summary>
		/// World-space breadth of one texture repeat: each position is taken modulo 8 and divided
		/// by 8, giving a fraction between -1 and 1 that keeps the sign of the position.
		/// </summary>
		private const float CUBIC_PROJECTION_BREADTH_METERS = 8f; // For larger atlas textures.
		private const float MINIMUM_OFFSET_METERS = 0.25f;
		/// <summary>
		/// 0.75 m, which makes the range 0.5 m.
		/// </summary>
		private const float MAXIMUM_OFFSET_METERS = (MINIMUM_OFFSET_METERS * 3f);
		private const float OFFSET_RANGE_METERS = (MAXIMUM_OFFSET_METERS - MINIMUM_OFFSET_METERS);

		public const float GAMMA_CURVE = 2.2f;

		/// <summary>
		/// Hashed the same way AddMaterial builds IDs, so it equals the registered ID of Ecology01.
		/// </summary>
		private static readonly int ECOLOGY_01_MATERIAL_ID = StringExtensions.GetPlatformSafeHashCode("Ecology01".ToLowerInvariant());

#endregion

#region Data members.

		/// <summary>
		/// Keys are platform-safe hashes of lower-cased names; if two names hashed alike, Add would
		/// throw ArgumentException during population.
		/// </summary>
		private static readonly Dictionary<int, Material> _materials = new Dictionary<int, Material>(MATERIALS_CAPACITY);

		private static bool _hasBeenPopulated;

#endregion

		public static void PopulateMaterials()
		{
			if (!_hasBeenPopulated)
			{
				// Set before any entry is added, so repeat calls do nothing, and if an AddMaterial
				// call throws, a later call will not retry the rest.
				_hasBeenPopulated = true;

				// "Default" keeps its own ID and parameters, but AddMaterial loads the Concrete
				// Rough02 textures for it.
				AddMaterial("Concrete\\", "Default", 1f, 25f, 0.04f, 0f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("Concrete\\", "Rough02", 0.2f, 12f, 0.1f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Concrete\\", "Rough03", 0.15f, 12f, 0.07f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Concrete\\", "Slabs01", 0.4f, 8f, 0.06f, 0f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("Concrete\\", "Tarmac02", 0.15f, 12f, 0.1f, 0f, false, eTextureCoordinateAdjustmentType.None);
                AddMaterial("Ecology\\", "Ecology01", 0.1f, 12f, 0, 0.2f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("Ecology\\", "MacropusNest01", 3f, 25f, 0.06f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Ecology\\", "Rocks01", 0.5f, 25f, 0.02f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Fabric\\", "Tarpaulin01", 1f, 25f, 0.02f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Lead01", 4f, 25f, 0.08f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "PaintScratch01", 3f, 25f, 0.024f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Panels01", 0.5f, 25f, 0.04f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandomOneMeterIncrements);
				AddMaterial("Metal\\", "Rivets01", 0.25f, 25f, 0.04f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandomOneMeterIncrements);
				AddMaterial("Metal\\", "Rust01", 8f, 25f, 0.08f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Rust02", 1f, 25f, 0.08f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Rust03", 6f, 25f, 0.08f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Steel01", 3f, 25f, 0.02f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				AddMaterial("Metal\\", "Steel02", 8f, 25f, 0.08f, 0f, false, eTextureCoordinateAdjustmentType.PseudoRandom);
				// The leading ".." steps the texture path out of the DiffuseMaps folder into
				// TranslucentMaps, and names containing "Translucent" get no multi-map.
				AddMaterial("..\\TranslucentMaps\\", "CasingTranslucent01", 0f, 25f, 0f, 0f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("..\\TranslucentMaps\\", "FlashesTranslucent01", 0f, 25f, 0f, 0f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("..\\TranslucentMaps\\", "TracerTranslucent01", 0f, 25f, 0f, 0f, false, eTextureCoordinateAdjustmentType.None);
				AddMaterial("Vehicles\\", "VehiclesAndMachinery01", 4f, 25f, 0, 0f, false, eTextureCoordinateAdjustmentType.None);

				// The only entry registered with isSelfEmissive true.
				AddMaterial("Weapons\\IMC\\", "IMC_Weapons01", 2f, 32f, 0, 0f, true, eTextureCoordinateAdjustmentType.None);
			}
		}

		public static int GetID(string material)
		{
			// Lower-casing makes lookup case-insensitive: "ROCKS01" and "rocks01" resolve to the
			// same ID.
			string materialLowerCase = material.ToLowerInvariant();

			int ID = materialLowerCase.GetPlatformSafeHashCode();
			if (_materials.ContainsKey(ID))
			{
				return ID;
			}

			// Opens the debugger before throwing so the failing name can be inspected.
			System.Diagnostics.Debugger.Launch();
			throw new InvalidOperationException("Unknown Material! (" + material + ")");
		}

		public static Texture2D GetDiffuseMap(int materialID) { return _materials[materialID].DiffuseMap; }
		public static Texture2D GetMultiMap(int materialID) { return _materials[materialID].MultiMap; }
		public static float GetSpecularIntensity(int materialID) { return _materials[materialID].SpecularIntensity; }
		/// <summary>
		/// Stored powers are divided by 255: 25 becomes about 0.098 and 32 about 0.125.
		/// </summary>
		public static float GetSpecularPower(int materialID) { return _materials[materialID].SpecularPower / 255f; }
		public static float GetParallaxOffsetRange(int materialID) { return _materials[materialID].ParallaxOffsetRange; }

		/// <summary>
		/// Strips folders and the extension and lower-cases the result. Example:
		/// "Materials/Metal/Rust01.png" becomes "rust01". A separator or dot at index 0 is left in
		/// place, and the first dot ends the name, so "a.b.c" becomes "a".
		/// </summary>
		public static string GetNameFromPath(string materialAndPath)
		{
			string materialLowerCase = materialAndPath.ToLowerInvariant();

			char[] chars = "/\\".ToCharArray();
			int index = materialLowerCase.LastIndexOfAny(chars);
			if (index > 0)
			{
				materialLowerCase = materialLowerCase.Remove(0, index + 1);
			}

			index = materialLowerCase.IndexOf('.');
			if (index > 0)
			{
				materialLowerCase = materialLowerCase.Remove(index);
			}

			return materialLowerCase;
		}

		private static void AddMaterial(string path, string name, float specularIntensity, float specularPower, float parallaxOffsetRange, float alphaThreshold, bool isSelfEmissive, eTextureCoordinateAdjustmentType textureCoordinateAdjustmentType)
		{
			string materialLowerCase = name.ToLowerInvariant();
			int ID = materialLowerCase.GetPlatformSafeHashCode();

			// The ID was already computed from "default", so this swap changes only which textures
			// load.
			if (name == "Default")
			{
				path = @"Concrete\";
				name = "Rough02";
			}
            Material material = new Material(name, specularIntensity, specularPower, parallaxOffsetRange, alphaThreshold, isSelfEmissive, textureCoordinateAdjustmentType);

			// Support unit testing, where the content manager is not available.
			StewContentManager manager = GlobalAccess.TheStewContentManager;
			// With no manager, such as in unit tests, no textures are assigned.
			if (manager != null)
			{
				material.DiffuseMap = manager.LoadTexture(@"Materials\DiffuseMaps\" + path + name + "_0");
				// The check is case-sensitive, so only names spelled with a capital-T
				// "Translucent" skip the multi-map.
				if (!name.Contains("Translucent"))
				{
					material.MultiMap = manager.LoadTexture(@"Materials\MultiMaps\" + path + name + "MultiMap_0");
				}
			}

			_materials.Add(ID, material);
		}

		public static float GetAlphaThreshold(int materialID)
		{
			return _materials[materialID].AlphaThreshold;
		}

		public static float GetSelfEmissiveScale(int materialID)
		{
			return _materials[materialID].SelfEmissiveScale;
		}

		/// <summary>
		/// Only Ecology01 counts as double-sided, matched by its precomputed ID rather than by any
		/// field in the table.
		/// </summary>
		public static bool IsDoubleSided(int materialID)
		{
			if (materialID == ECOLOGY_01_MATERIAL_ID)
			{
				return true;
			}

			return false;
		}

		private static eTextureCoordinateAdjustmentType GetTextureCoordinateAdjustmentType(int materialID)
		{
			return _materials[materialID].TextureCoordinateAdjustmentType;
		}

		public static Vector2 GetTextureCoordinateOffset(string material, Matrix worldMatrix)
		{
			Vector2 textureCoordinateOffset = Vector2.Zero;

			// Resolves the name through GetID, so an unknown name launches the debugger and throws
			// before the switch runs.
			eTextureCoordinateAdjustmentType type = GetTextureCoordinateAdjustmentType(GetID(material));
			switch (type)
			{
				case eTextureCoordinateAdjustmentType.PseudoRandom:
					textureCoordinateOffset += GetPseudoRandomOffset(worldMatrix);
					break;

				// Handled exactly like PseudoRandom.
				case eTextureCoordinateAdjustmentType.PseudoRandomOneMeterIncrements:
					textureCoordinateOffset += GetPseudoRandomOffset(worldMatrix);
					break;

				case eTextureCoordinateAdjustmentType.TileAcrossWorld:
					textureCoordinateOffset += GetOffsetFromWorldPosition(worldMatrix);
					break;

				// Leaves the offset at zero, the same as None.
				case eTextureCoordinateAdjustmentType.FromWorldPosition:
					break;

				default:
					System.Diagnostics.Debugger.Launch();
					throw new InvalidOperationException("Unkown eTextureCoordinateAdjustmentType: " + type);

				case eTextureCoordinateAdjustmentType.None:
					break;
			}

			return textureCoordinateOffset;
		}

		private static Vector2 GetPseudoRandomOffset(Matrix worldMatrix)
		{
			// First generate at one-meter increments.
			Vector2 offset = new Vector2(MINIMUM_OFFSET_METERS) + GetOffsetFromWorldPosition(worldMatrix);

			// Then add random amount.
			offset.X += MoreMathHelper.GetRandomUnitFloat() * OFFSET_RANGE_METERS;
			// Each axis adds a unit random value scaled by OFFSET_RANGE_METERS (0.5).
			offset.Y += MoreMathHelper.GetRandomUnitFloat() * OFFSET_RANGE_METERS;

			return offset;
		}

		private static Vector2 GetOffsetFromWorldPosition(Matrix worldMatrix)
		{
			Vector2 offset = Vector2.Zero;
			Vector3 position = worldMatrix.Translation;

			// Mirror the ground texture to help avoid seams at tile boundaries.
			if (Vector3.Dot(worldMatrix.Right, Vector3.Right) < 0.5f)
			{
				position.X = -position.X;
			}
			if (Vector3.Dot(worldMatrix.Forward, Vector3.Forward) < 0.5f)
			{
				position.Z = -position.Z;
			}

			// Get texture coordinate offset from world position.
			offset.X += (position.X % CUBIC_PROJECTION_BREADTH_METERS) / CUBIC_PROJECTION_BREADTH_METERS +
				(position.Z % CUBIC_PROJECTION_BREADTH_METERS) / CUBIC_PROJECTION_BREADTH_METERS;
			offset.Y += (position.Y % CUBIC_PROJECTION_BREADTH_METERS) / CUBIC_PROJECTION_BREADTH_METERS;

			return offset;
		}

		/// <summary>
		/// Raises each color channel to the power 2.2 and leaves alpha alone; for example, 0.5
		/// becomes about 0.218 before it is packed back into a Color.
		/// </summary>
		public static Color DecodeGammaColorToLinearColor(ref Color gammaColor)
		{
			Vector4 gamma = gammaColor.ToVector4();
			Vector4 linear = new Vector4
			{
				X = (float)Math.Pow(gamma.X, GAMMA_CURVE),
				Y = (float)Math.Pow(gamma.Y, GAMMA_CURVE),
				Z = (float)Math.Pow(gamma.Z, GAMMA_CURVE),
				W = gamma.W
			};
			return new Color(linear);
		}

		/// <summary>
		/// Same curve for a color with no alpha channel.
		/// </summary>
		public static Vector3 DecodeGammaColorToLinearColor(Vector3 gammaColor)
		{
			Vector3 linear = new Vector3()
			{
				X = (float)Math.Pow(gammaColor.X, GAMMA_CURVE),
				Y = (float)Math.Pow(gammaColor.Y, GAMMA_CURVE),
				Z = (float)Math.Pow(gammaColor.Z, GAMMA_CURVE)
            };

			return linear;
		}

        public static Vector4 DecodeGammaColorToLinearColor(Vector4 gammaColor)
        {
            Vector4 linear = new Vector4()
            {
                X = (float)Math.Pow(gammaColor.X, GAMMA_CURVE),
                Y = (float)Math.Pow(gammaColor.Y, GAMMA_CURVE),
                Z = (float)Math.Pow(gammaColor.Z, GAMMA_CURVE),
                W = gammaColor.W
            };

            return linear;
        }

        /// <summary>
        /// Same curve for a single channel value.
        /// </summary>
        public static float DecodeGammaValueToLinearValue(float gammaValue)
        {
            return (float)Math.Pow(gammaValue, GAMMA_CURVE); 
        }
	}
}
