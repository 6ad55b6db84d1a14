/*
 * Generates placeholder content: solid-colour textures and cube maps, six rasterized fonts plus
 * the text sheet their glyphs are painted on, MGFX effects, three models and silent XACT audio.
 * The byte-level work goes to Gfx, Fx and Audio, while each method here picks the asset names,
 * sizes, colours and parameter lists the game code expects. The public path constants are also
 * used by Data, whose GUI materials and particle emitters name these textures, so a path changed
 * here changes what Data writes.
 */
namespace ContentGen;

/// <summary>Art placeholders: textures, fonts, effects, models and audio.</summary>
static class Assets
{
	public const string GuiSheet = @"Materials\DiffuseMaps\GUI\Sheet";
	public const string GuiFaces = @"Materials\DiffuseMaps\GUI\Faces";
	public const string GuiOverlay = @"Materials\DiffuseMaps\GUI\Overlay";
	public const string GuiMultiMap = @"Materials\MultiMaps\GUI\SheetMultiMap";
	public const string FontSheet = @"Materials\DiffuseMaps\GUI\Fonts";
	public const string ParticleTexture = @"Materials\DiffuseMaps\Particles\Particle";
	public const string Model = @"XSI\ContentLibrary\Models\Engine\Placeholder";
	public const string PointLight = @"XSI\ContentLibrary\Models\Engine\PointLight";
	public const string Sky = @"XSI\ContentLibrary\Models\Engine\Sky";
	/// <summary>
	/// Both the GUI sheet and the text sheet are 1024 by 512; Fonts allocates 4 bytes per texel,
	/// 2,097,152 bytes in all.
	/// </summary>
	const int SheetWidth = 1024, SheetHeight = 512;
	/// <summary>
	/// Fill colour of the GUI sheet and of the text sheet's panel areas.
	/// </summary>
	const uint Panel = 0x181818D0;
	// Other art the code cuts from inside the glyph bands of the text sheet (CrosshairAssaultRifle, CrosshairBase, SearchableIcon, ViewBasePage's title)
	static readonly (int X, int Y, int W, int H)[] SheetArt = { (224, 0, 96, 192), (320, 192, 64, 64), (448, 384, 64, 64), (512, 368, 512, 144) };

	public static void Textures()
	{
		const uint grey = 0x808080FF, flatNormal = 0x8080FFFF;
		Gfx.Texture(@"Materials\TerrainMaps\Chapter01Heightmap", 1024, 2048, 0x540000FF); // flat ground: R 84 is -1.59 m, dry (above -2.35 high tide) below the officer's restart feet (-1.5)
		Gfx.Texture(@"Materials\TerrainMaps\Chapter01Splatmap", 1024, 2048, 0xFF0000FF);
		// Parallax multimaps get the flat normal colour; the four ground layers share one sand
		// colour.
		foreach (var n in new[] { "ParallaxMultimap01", "SandDunesDiffuseNormal01", "StonyGroundDiffuseNormal01", "CrackedEarthDiffuseNormal01", "RockySlopeDiffuseNormal01" })
			Gfx.Texture(@"Materials\TerrainMaps\" + n, 64, 64, n.StartsWith("Parallax") ? flatNormal : 0xC2A672FF);
		Gfx.Texture(@"Materials\DataMaps\RandomNormals2x2", 2, 2, flatNormal);
		Gfx.Texture(@"Materials\DataMaps\RandomNormals4x4", 4, 4, flatNormal);

		// MaterialHelper.PopulateMaterials
		foreach (var m in new[] { @"Concrete\Rough02", @"Concrete\Rough03", @"Concrete\Slabs01", @"Concrete\Tarmac02", @"Ecology\Ecology01",
			@"Ecology\MacropusNest01", @"Ecology\Rocks01", @"Fabric\Tarpaulin01", @"Metal\Lead01", @"Metal\PaintScratch01", @"Metal\Panels01",
			@"Metal\Rivets01", @"Metal\Rust01", @"Metal\Rust02", @"Metal\Rust03", @"Metal\Steel01", @"Metal\Steel02",
			@"Vehicles\VehiclesAndMachinery01", @"Weapons\IMC\IMC_Weapons01" })
		{
			// Each material gets a diffuse and a multimap texture, e.g. Metal\Rust01 gives
			// Materials\DiffuseMaps\Metal\Rust01_0 and Materials\MultiMaps\Metal\Rust01MultiMap_0.
			Gfx.Texture(@"Materials\DiffuseMaps\" + m + "_0", 4, 4, grey);
			Gfx.Texture(@"Materials\MultiMaps\" + m + "MultiMap_0", 4, 4, flatNormal);
		}
		foreach (var t in new[] { "CasingTranslucent01", "FlashesTranslucent01", "TracerTranslucent01" })
			Gfx.Texture(@"Materials\DiffuseMaps\..\TranslucentMaps\" + t + "_0", 4, 4, 0xFFFFFF80);

		// MaterialManager: cube maps and foam; GUI sheets; particle atlas
		foreach (var c in new[] { "OutdoorRain", "OutdoorOvercast", "OutdoorSunshine" })
			Gfx.Cube(@"Materials\CubeMaps\" + c + @"\" + c, 4, 0x8CB4E6FF);
		Gfx.Texture(@"Materials\WaterMaps\Foam", 4, 4, 0xFFFFFFFF);
		Gfx.Texture(GuiSheet, SheetWidth, SheetHeight, Panel);
		Gfx.Texture(GuiFaces, 256, 256, 0x606060FF);
		Gfx.Texture(GuiOverlay, 256, 256, 0x00000000);
		Gfx.Texture(GuiMultiMap, 4, 4, flatNormal);
		Gfx.Texture(ParticleTexture, 64, 64, 0xFFFFFF40);
	}

	/// <summary>
	/// The six font files FontManager loads (DejaVu Sans at sizes that keep each font inside its band of
	/// the text sheet), and the text sheet (Fonts01) with the glyphs where GUI_SpriteSheetBatch repacks them;
	/// below the bands (and right of the digits) the sheet is a plain panel for the sprites cut from there; inside
	/// the bands the glyphs pack around the other art (SheetArt), which stays blank.
	/// </summary>
	public static void Fonts()
	{
		// Starts all zero; only the panel areas copied below and the painted glyphs are set.
		var sheet = new byte[SheetWidth * SheetHeight * 4];
		var panel = Gfx.Fill(SheetWidth, SheetHeight, Panel);
		// Copies panel rows 416 to 511: 96 rows of 4,096 bytes from byte 416 × 4,096 = 1,703,936,
		// so the sprites cut below the bands sit on panel.
		Array.Copy(panel, 416 * SheetWidth * 4, sheet, 416 * SheetWidth * 4, (SheetHeight - 416) * SheetWidth * 4);
		// Rows 368 to 415 get panel from x 448 to 1023 (576 texels), leaving x 0 to 447 for the
		// NumbersOnly digits; SearchableIcon and the title art in SheetArt lie inside panel there.
		for (int y = 368; y < 416; y++) Array.Copy(panel, (y * SheetWidth + 448) * 4, sheet, (y * SheetWidth + 448) * 4, 576 * 4);
		// name, pixel height, characters, texel vertical offset on the sheet (FontManager), or -1 when not on the sheet
		foreach (var (name, size, chars, offset) in new[] { ("Debug", 12f, null, -1), ("Menu", 16f, null, 0), ("Labels", 18f, null, 80),
			("Intermission", 28f, null, 160), ("Small", 14f, null, 304), ("NumbersOnly", 32f, "0123456789", 368) })
		{
			// Bands run from each offset to the next: Menu 0–79, Labels 80–159, Intermission
			// 160–303, Small 304–367, NumbersOnly 368–415; Debug (-1) is written as a font file
			// but not painted.
			var f = Gfx.Rasterize(size, chars);
			// Only NumbersOnly passes a character list, so only its font has Default cleared.
			if (chars != null) f.Default = null;
			// FontManager.IncreaseUnderscoreSize grows the Menu font's glyph 0x3F ('_') 24 texels upward.
			if (offset >= 0) Gfx.PaintOnSheet(sheet, SheetWidth, f, offset, SheetArt, name == "Menu" ? 0x3F : -1, 24);
			// Writes Fonts\Debug, Menu, Labels, Intermission, Small and NumbersOnly, the six names
			// TextTagTests expects FontManager to load.
			Gfx.SpriteFont(@"Fonts\" + name, f);
		}
		// Saved after every band is painted, as the Fonts01 texture Data.Materials points at.
		Gfx.Texture(FontSheet, SheetWidth, SheetHeight, sheet);
	}

	/// <summary>
	/// Space-separated name:type pairs as Fx parses them; callers append their extras. Its xWorld
	/// and xViewProjection make Fx move vertices by those two matrices in that order.
	/// </summary>
	const string UberParams = "xWorld:M xView:M xViewProjection:M xFarClip:f xCameraPosition:v3 DiffuseTexture:t MultiMapTexture:t xSpecularIntensity:f xSpecularPower:f xOffsetRange:f xOffsetHalfRange:f xAlphaThreshold:f xTextureOffset:v2";
	/// <summary>
	/// r,g,b,a colours for Fx's flat kind.
	/// </summary>
	const string Sand = "flat:0.76,0.65,0.45,1.0", Grey = "flat:0.5,0.5,0.5,1.0";

	/// <summary>Instanced models' mesh-part effect (the uber shader as the model processor binds it).</summary>
	public static void InstancedModelEffect(Xnb x) => Fx.Write(x, "instanced:0.5,0.5,0.5,1.0",
		"HardwareInstancingTechnique HardwareInstancingBooleanAlphaTechnique TranslucentHardwareInstancingTechnique WorldDrawTechnique",
		UberParams + " xSelfEmissiveScale:f");

	/// <summary>The light model's effect: the light instancing technique, and the instanced-model ones since the editor also draws it as a held model.</summary>
	static void LightEffect(Xnb x) => Fx.Write(x, "instanced:0.9,0.9,0.5,1.0",
		"HardwareInstancing HardwareInstancingTechnique HardwareInstancingBooleanAlphaTechnique TranslucentHardwareInstancingTechnique WorldDrawTechnique",
		UberParams + " xSelfEmissiveScale:f xCameraForward:v3 xNormalMap:t xDepthMap:t xDiffuseMap:t xHalfTexel:v2");

	public static void Effects()
	{
		// No texture parameter is listed, so Fx adds a Texture one for the sprite kind and samples
		// it; MatrixTransform is the only vertex matrix.
		Fx.File(@"Shaders\GUI_SpriteBatch", "sprite", "GUI_SpriteBatchTechnique NormalMappingOnlyTechnique DebugTechnique DebugMagentaTechnique",
			"MatrixTransform:M ViewportSize:v2 TextureSize:v2 FillLightPositionAndRange:v4 FillLightColorAndPower:v4 RimLightPositionAndRange:v4 RimLightColorAndPower:v4 DynamicLightPositionAndRange:v4 DynamicLightColorAndPower:v4");
		// M[72] declares an array of 72 matrices; with the flat Grey kind, vertices go through
		// xWorld then xViewProjection from UberParams.
		Fx.File(@"Shaders\UberShader", Grey, "WorldDrawTechnique HardwareInstancingTechnique HardwareInstancingBooleanAlphaTechnique SkinnedModelTechnique",
			UberParams + " xSkinnedBones:M[72] xSkinnedModelTintColor:v4");
		Fx.File(@"Shaders\ViewportPass\ClearDeferredBuffers", "flat:0.3,0.45,0.65,1.0", "ClearAll",
			"xDiffuseAndSpecularIntensityClearColor:v4 xNormalAndSpecularPowerClearColor:v4 xDepthClearValue:f xHalfTexel:v2");
		Fx.File(@"Shaders\ViewportPass\EnvironmentalLighting", "flat:1.0,1.0,1.0,1.0", "DrawLighting",
			"xAmbientAboveColor:v3 xAmbientBelowColor:v3 xDirectionalLightColor:v3 xDirectionalLightDirection:v3 xDirectionalLightLambertFactor:f xDirectionalLightSpecularity:f xInverseProjectionMatrix:M xCameraPosition:v3 xCameraForward:v3 xFarClip:f xFrustumEyeToTopLeftRay:v3 xFrustumURay:v3 xFrustumVRay:v3 xNormalMap:t xDiffuseMap:t xHalfTexel:v2");
		Fx.File(@"Shaders\ViewportPass\AmbientOcclusion", "flat:1.0,1.0,1.0,1.0", "AmbientOcclusionLowQualityTechnique AmbientOcclusionHighQualityTechnique",
			"xFarClip:f xHalfTexel:v2 xSampleRadius:f xDepthRadius:f xSaturation:f xDepthMipMapLOD:f xDefVal:f xExaggerationCurveExponent:f xExaggerationCurveScale:f xDepthMap:t xRandomNormalMap:t xRandomNormalMapScale:v2");
		Fx.File(@"Shaders\ViewportPass\AmbientOcclusionByUnsharpMasking", "flat:1.0,1.0,1.0,1.0", "AmbientOcclusionByUnsharpMasking",
			"xNearClip:f xFarClip:f xHalfTexel:v2 xDepthMap:t xUseNoise:f xWidth:f xHeight:f xNear:f xFar:f xSampleCount:f xRingCount:f xRadius:f");
		// tex kinds sample the named parameter's texture and use no vertex matrices, so positions
		// pass through unchanged.
		Fx.File(@"Shaders\ViewportPass\CombineDeferredBuffers", "tex:xDiffuseMap",
			"XboxCombineDiffuseAndLighting DiffuseBufferOnly SpecularIntensityAndPowerOnly NormalBufferOnly DepthBufferOnly LightBufferOnly AmbientOcclusionOnly WindowsCombineDiffuseAndLighting",
			"xDiffuseMap:t xNormalMap:t xDepthMap:t xLightMap:t xAmbientOcclusionMap:t xHalfTexel:v2 xFogColor:v3 xFogDensity:f xFogPowerCurve:f xLightingMaximumInfluence:f xGammaCurve:f xGammaCurveReciprocal:f xXboxLightingPowerCurve:f");
		Fx.File(@"Shaders\ViewportPass\BufferRecovery", "tex:xColorMap", "RecoverColorAndDepth",
			"xProjection:M xFarClip:f xHalfTexel:v2 xDepthMap:t xColorMap:t");
		Fx.File(@"Shaders\ViewportPass\PostProcessing", "tex:xBufferTexture", "NormalFilters WhilePausedFilters CopyBuffer",
			"xBufferTexture:t xBrightness:f xHalfTexel:v2 xFilmGrainTexture:t xFilmGrainTextureCoordinateScale:v2 xUnitFilmGrainAmount:f xFilmGrainColor:v3 xPausedTintFactor:f xPausedTintColor:v3 xUVOffset:v2 xVignetteTexture:t xVignetteColor:v3 xSaturationFactor:f xSaturationTintColor:v3 xLinesTexture:t xLinesOpacity:f xLinesScaleU:f xLinesOffsetU:f xEnvironmentTextureCube:c");
		Fx.File(@"Shaders\ViewportPass\GroundMinerHeightmap", "tex:xTextureMap", "Draw", "xHalfTexel:v2 xTextureMap:t");
		Fx.File(@"Shaders\ViewportPass\GroundMinerSplatmap", "tex:xTextureMap", "Draw", "xHalfTexel:v2 xTextureMap:t");
		// No xWorld here: Fx uses only xViewProjection and, since xWorldPosition is a v3, first
		// adds it to each vertex, so the uniform array holds 4 + 1 = 5 vectors.
		Fx.File(@"Shaders\Heightmaps\Ground", Sand, "DrawGroundLowQualityTechnique DrawGroundHighQualityTechnique",
			"xAltitudeRange:f xWorldPosition:v3 xView:M xViewProjection:M xFarClip:f xCameraPosition:v3 xTexelSizeInUVs:v2 xHalfTexelSizeInUVs:v2 xHeightOffsetUV:v2 xDiffuseOffsetUV:v2 xPhysicalUnit:f xHeightmap:t xSplatMap:t xTilingFactor:v2 xParallaxMultiMap:t " +
			"xFlatDiffuseAndNormal1:t xFlatBlueFactor1:f xFlatOffsetRange1:f xFlatOffsetHalfRange1:f xFlatDiffuseAndNormal2:t xFlatBlueFactor2:f xFlatOffsetRange2:f xFlatOffsetHalfRange2:f xFlatDiffuseAndNormal3:t xFlatBlueFactor3:f xFlatOffsetRange3:f xFlatOffsetHalfRange3:f " +
			"xSlopedDiffuseAndNormal:t xSlopedBlueFactor:f xSlopedOffsetRange:f xSlopedOffsetHalfRange:f xWaterTideAltitude:f xWetColorAndSpecularIntensity:v4 xGroundSpecularIntensity:f xSpecularPower:f");
		Fx.File(@"Shaders\Heightmaps\GroundCover", Sand, "Draw", "xWorldPosition:v3 xView:M xViewProjection:M xFarClip:f xCameraPosition:v3");
		Fx.File(@"Shaders\Heightmaps\Water", "flat:0.2,0.35,0.5,1.0", "Draw",
			"xWorldPosition:v3 xWorldEndPosition:v3 xCameraPosition:v3 xCameraForward:v3 xView:M xViewProjection:M xFarClip:f xHalfTexel:v2 xWaveTime:f xSimulationFrameProgress:f xRippleHeight:f xWaveHeight:f xMaximumLongitude:f xFoamVolume:f xFoamRippleAlpha:f xFoamContactAlpha:f xFoamMinimumAmount:f xTexelSizeInUVs:v2 xTexelWorldSize2:v2 " +
			"xSimulationTexture:t xDepthTexture:t xSceneTexture:t xFoamTexture:t xRainTextureCube:c xRainCubeMapFactor:f xOvercastTextureCube:c xOvercastCubeMapFactor:f xSunshineTextureCube:c xSunshineCubeMapFactor:f xBaseColor:v3 xDirectionalLightDirection:v3 xDirectionalLightColor:v3 xSpecularPower:f xSpecularIntensity:f xTintColorAndAmount:v4");
		Fx.File(@"Shaders\Heightmaps\WaterSimulation", "flat:0.0,0.0,0.0,0.0", "Integrate", "xPhysicalRange2D:v4 xTexelSizeInUVs:v2 xPreviousTextureOffset:v2 xPreviousTexture:t");
		// Both xWorld and xWorldViewProjection are matrices, so Fx applies them in that order, 8
		// uniform vectors.
		Fx.File(@"Shaders\Sky", "flat:0.55,0.7,0.9,1.0", "Draw",
			"xWorld:M xWorldViewProjection:M xEyePosition:v3 xHalfTexel:v2 xDepthTexture:t xRainTextureCube:c xRainCubeMapFactor:f xRainTransformMatrix:M xOvercastTextureCube:c xOvercastCubeMapFactor:f xOvercastTransformMatrix:M xSunshineTextureCube:c xSunshineCubeMapFactor:f xSunshineTransformMatrix:M xDepthTranslucencyPowerCurve:f xTintColorAndAmount:v4");
		// An empty parameter list yields no parameters and no matrices, so positions are used as
		// given.
		Fx.File(@"Shaders\Minimap", "flat:0.3,0.3,0.3,0.6", "DrawMinimap", "");
		// These matrices lack the x prefix Fx looks for, so they are declared but do not move
		// vertices.
		Fx.File(@"Shaders\ParticleEffect", "flat:0.0,0.0,0.0,0.0", "Particles",
			"World:M View:M Projection:M ViewProjection:M ViewportScale:v2 CurrentTime:f Duration:f DurationRandomness:f Gravity:v3 EndVelocity:f MinColor:v4 MaxColor:v4 RotateSpeed:v2 StartSize:v2 EndSize:v2 Texture:t");
	}

	/// <summary>
	/// The point light uses LightEffect; the placeholder model and the sky share the
	/// instanced-model effect.
	/// </summary>
	public static void Models()
	{
		Gfx.Model(Model, InstancedModelEffect);
		Gfx.Model(PointLight, LightEffect);
		Gfx.Model(Sky, InstancedModelEffect);
	}

	/// <summary>The XACT engine, the seven wave and sound banks (every bank holds every cue name the code plays), and the environment sounds.</summary>
	public static void AudioFiles()
	{
		const string dir = @"AudioContent\Audio\";
		// Categories become Global 0, Default 1, Music 2, Combat 3, since Audio.Engine puts its
		// two first.
		Audio.Engine(dir + "Chapter1.xgs", new[] { "Music", "Combat" }, new[] { "Volume" });
		var cues = new List<string> { "Combat", "Ambient", "Conversation", "Heroic", "Idle", "FrontEnd", "MissionComplete",
			"MenuButtonMove", "MenuButtonPress", "MenuSlide", "MenuCancel", "MenuExpand", "PlasmaPistolCharge" };
		// Adds each enum's value names; if the lookup throws, the message goes to Game.Warn and
		// that enum is skipped, so the base cues are still written.
		foreach (var e in new[] { "eAmbientSound", "eGUISound", "eHealthSound", "eKineticSound", "eWeaponSound", "eInteractSound", "eMusicType" })
		{
			try { cues.AddRange(Enum.GetNames(Game.Find(e))); }
			catch (Exception ex) { Game.Warn(ex.Message); }
		}
		// Drops the TOTAL, Total and None entries and keeps one copy of any repeated name, such as
		// one in both the base list and an enum.
		cues = cues.Where(c => c != "TOTAL" && c != "Total" && c != "None").Distinct().ToList();
		// GUI, for example, gives GUI.xwb and GUISB.xsb; every bank gets the same cue list, with
		// Music's cues in category 2 and the rest in Default (1).
		foreach (var bank in new[] { "Ambience", "Creatures", "GUI", "Interaction", "KineticEnergy", "Music", "Weapons" })
		{
			Audio.WaveBank(dir + bank + ".xwb", bank);
			Audio.SoundBank(dir + bank + "SB.xsb", bank, bank == "Music" ? 2 : 1, cues);
		}
		// These go through Xnb as SoundEffect XNBs, not through Audio.Save like the banks.
		foreach (var s in new[] { "Rain01", "DesertDust01", "EcologyLongLoop01", "OceanLongLoop01" })
			Audio.SoundEffect(@"..\AudioContent\Audio\AdjustableSounds\Environment\" + s);
	}
}
