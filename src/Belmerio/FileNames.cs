/*
 * Central table of asset, shader, menu, audio, texture and save names as constants, plus helpers
 * that build the folder and file name of a hectometer world cell. GetHectometerPath turns a row
 * into a kilometer folder followed by a two-digit, one-based row folder;
 * GetHectometerFilenameWithoutExtension gives a column the same numbering. Only the last digit of
 * a row or column picks the two-digit index, while the row's tens decide the kilometer folder.
 * Rows of 20 or more raise ArgumentOutOfRangeException.
 */
using System;

namespace Belmerio
{
    /// <summary>
    /// Just for convenience when referencing the filenames of assets.
    /// </summary>
    public static class FileNames
    {
        public const string Stew = "Content.stew";

        #region Data System

        /// <summary>
        /// Data system names carry no extension.
        /// </summary>
        public const string GameSettings = "GameSettings";
        public const string EntitySettings = "EntitySettings";
        public const string WeaponSettings = "WeaponSettings";
        public const string PickupSettings = "PickupSettings";

        #endregion

        #region Rendering Resources

        public const string UberModelComponentModels = "UberModelComponentModels";
        public const string InstancedModels          = "InstancedModels";
        public const string GUI_Materials            = "GUI_Materials";
        public const string EnvironmentalStateNull   = "EnvironmentalStateNull";
        public const string EnvironmentalStatesIndoors  = "EnvironmentalStatesIndoors";
        public const string EnvironmentalStatesOutdoors = "EnvironmentalStatesOutdoors";
        public const string VisualEffectsDictionary  = "VisualEffects";

        /// <summary>
        /// Model names are bare asset names without an extension.
        /// </summary>
        public const string ModelPointLight          = "PointLight";
        public const string ModelCommissar01         = "Commissar01";
        public const string ModelSoldier01           = "IMC_Soldier01";
        public const string ModelGuard01             = "Guard01";
        public const string ModelCitizen01           = "Citizen01";
        /// <summary>
        /// These two prefixes are joined with a two-digit index by the hectometer helpers below,
        /// giving names such as hmRow04 or hmCol08.
        /// </summary>
        public const string HectometerColumn         = "hmCol";
        public const string HectometerRow            = "hmRow";

        #endregion

        #region Fonts

        /// <summary>
        /// Font asset names, without extension.
        /// </summary>
        public const string DebugFont            = "Debug";
        public const string IntermissionFont     = "Intermission";
        public const string Labels               = "Labels";
        public const string MetallicFont         = "Menu";
        public const string NumbersOnlyFont      = "NumbersOnly";
        public const string SmallFont            = "Small";

        #endregion

        #region Audio Engine

        /// <summary>
        /// Audio names keep their XACT extensions: .xgs for the engine settings, .xwb for wave
        /// banks and .xsb for sound banks, with each wave bank listed beside its matching sound
        /// bank.
        /// </summary>
        public const string AudioEngineChapter1      = "Chapter1.xgs";

        public const string AudioAmbienceWaveBank    = "Ambience.xwb";
        public const string AudioAmbienceSoundBank   = "AmbienceSB.xsb";

        public const string AudioCreaturesWaveBank   = "Creatures.xwb";
        public const string AudioCreaturesSoundBank  = "CreaturesSB.xsb";

        public const string AudioGUIWaveBank         = "GUI.xwb";
        public const string AudioGUISoundBank        = "GUISB.xsb";

        public const string AudioInteractionWaveBank  = "Interaction.xwb";
        public const string AudioInteractionSoundBank = "InteractionSB.xsb";

        public const string AudioKineticEnergyWaveBank  = "KineticEnergy.xwb";
        public const string AudioKineticEnergySoundBank = "KineticEnergySB.xsb";

        public const string AudioMusicWaveBank       = "Music.xwb";
        public const string AudioMusicSoundBank      = "MusicSB.xsb";

        public const string AudioWeaponsWaveBank     = "Weapons.xwb";
        public const string AudioWeaponsSoundBank    = "WeaponsSB.xsb";

        /// <summary>
        /// Sound effect names here have no extension, unlike the bank files above.
        /// </summary>
        public const string AudioSoundEffectRain     = "Rain01";
        public const string AudioSoundEffectWind     = "DesertDust01";
        public const string AudioSoundEffectEcology  = "EcologyLongLoop01";
        public const string AudioSoundEffectOcean    = "OceanLongLoop01";

        #endregion

        #region Cinematics

        /// <summary>
        /// Cutscene and AI data names, like most asset names here, have no extension.
        /// </summary>
        public const string FrontEndTitleCutscene      = "Title";

        #endregion

        #region AI

        public const string DeployedTeam = "DeployedTeam";
        public const string TalkativeNpcs = "TalkativeNpcs";
        public const string MacropusMobs = "MacropusMobs";
        public const string SearchableObjects = "SearchableObjects";

        #endregion

        #region KTEngine

        /// <summary>
        /// Menu names used by the front end, gameplay, editor and developer menus.
        /// </summary>
        public const string FrontEndMenu                     = "FrontEndMenu";

        public const string GameplayMainMenu                 = "GameplayMainMenu";

        public const string EditorMainMenu                   = "EditorMainMenu";

        public const string EditorModelsMenu                 = "EditorModelsMenu";

        public const string EditorLightsMenu                 = "EditorLightsMenu";

        public const string EditorLightingTractorBeamMenu    = "EditorLightingTractorBeamMenu";

        public const string EditorModellingTractorBeamMenu   = "EditorModellingTractorBeamMenu";

        public const string EditorTerrainTractorBeamMenu     = "EditorTerrainTractorBeamMenu";

        public const string MainDevMenu                      = "MainDevMenu";

        #endregion

        #region HLSL Shader

        /// <summary>
        /// Shader asset names; most have no extension.
        /// </summary>
        public const string ShaderClearDeferredBuffers       = "ClearDeferredBuffers";
        public const string ShaderCombineDeferredBuffers    = "CombineDeferredBuffers";
        public const string ShaderEnvironmentalLighting      = "EnvironmentalLighting";
        public const string ShaderBufferRecoveryEffect       = "BufferRecovery";
        public const string ShaderGUI_SpriteBatch            = "GUI_SpriteBatch";
        public const string ShaderAmbientOcclusionEffect     = "AmbientOcclusion";
        public const string ShaderAmbientOcclusionByUnsharpMaskingEffect = "AmbientOcclusionByUnsharpMasking";
        public const string ShaderGroundEffect               = "Ground";
        public const string ShaderGroundCoverEffect          = "GroundCover";
        public const string ShaderGroundMinerHeightmapEffect = "GroundMinerHeightmap";
        public const string ShaderGroundMinerSplatMapEffect  = "GroundMinerSplatmap";
        public const string ShaderMinimap                    = "Minimap";
        public const string ShaderPostProcessing             = "PostProcessing";
        public const string ShaderSkinnedModel               = "UberShader";
        public const string ShaderTestScene                  = "TestScene";
        public const string ShaderParticleEffect             = "ParticleEffect";
        /// <summary>
        /// Names ending in .fx pair with a bare name for the same shader, as here and for Sky
        /// below; ShaderSkinnedModel holds the same text, UberShader, as
        /// ShaderUberShaderForRuntime.
        /// </summary>
        public const string ShaderUberShaderForContentProcessors = "UberShader.fx";
        public const string ShaderUberShaderForRuntime       = "UberShader";
        public const string ShaderLightInstancesForContentProcessor = "LightInstances.fx";
        public const string ShaderWaterEffect                = "Water";
        public const string ShaderWaterSimulationEffect      = "WaterSimulation";
        public const string ShaderSkyEffectForContentProcessor = "Sky.fx";
        public const string ShaderSkyEffectForRuntime        = "Sky";

        #endregion

        #region Textures

        /// <summary>
        /// Texture asset names, without extension.
        /// </summary>
        public const string Heightmap                  = "Chapter01Heightmap";
        public const string Splatmap                   = "Chapter01Splatmap";

        public const string ParallaxMultimap01         = "ParallaxMultimap01";
        public const string SandDunesDiffuseNormal01   = "SandDunesDiffuseNormal01";
        public const string CrackedEarthDiffuseNormal01 = "CrackedEarthDiffuseNormal01";
        public const string StonyGroundDiffuseNormal01 = "StonyGroundDiffuseNormal01";
        public const string RockySlopeDiffuseNormal01  = "RockySlopeDiffuseNormal01";

        public const string OutdoorOvercastCubemap     = "OutdoorOvercast";
        public const string OutdoorRainCubemap         = "OutdoorRain";
        public const string OutdoorSunshineCubemap     = "OutdoorSunshine";

        public const string RandomNormals4x4           = "RandomNormals4x4";
        public const string RandomNormals2x2           = "RandomNormals2x2";

        public const string FoamTexturemap = "Foam";

        #endregion

        // File extensions
        public const string XML_EXTENSION = ".xml";
        /// <summary>
        /// Each extension includes its leading dot, so it can be appended straight to a base name.
        /// </summary>
        public const string TGA_EXTENSION = ".tga";
        public const string PNG_EXTENSION = ".png";
        public const string JPG_EXTENSION = ".jpg";
        public const string FBX_EXTENSION = ".fbx";

        public const string BUILT_XNB_POSTFIX = "_0";

        // Texture map extensions
        public const string DEFAULT_MULTI_MAP = "DefaultMultiMap.tga";
        /// <summary>
        /// Postfixes are bare suffixes for a texture's base name, whereas DEFAULT_MULTI_MAP above
        /// is a whole file name with its extension.
        /// </summary>
        public const string MULTI_MAP_POSTFIX = "MultiMap";
        public const string DIFFUSE_PLUS_NORMAL_MAP_POSTFIX = "DiffuseNormal";
        public const string TRANSLUCENT_MAP_POSTFIX = "Translucent";

        // Csv Files
        public const string Statistics = "Statistics.csv";
        /// <summary>
        /// CSV names include their extension.
        /// </summary>
        public const string Heatmap = "Heatmap.csv";

        /// <summary>
        /// Worked example: row 13 gives mod 4 and kilometer folder kmCol06, so the result is
        /// World\10kmRow05\10kmCol05\kmRow05\kmCol06\hmRow04\ with a trailing separator.
        /// GetKilometerName runs before the string is built, so a row of 20 or more throws before
        /// any path is formed.
        /// </summary>
        public static string GetHectometerPath(int row)
        {
            // For rows 0 to 9 of a block this yields 1 to 10, and the "00" format pads to two
            // digits: row 0 gives 01 and row 9 gives 10.
            int mod = (row % 10) + 1;
            return "World\\" + GetKilometerName(row) + HectometerRow +
                mod.ToString("00") + "\\";
        }

        /// <summary>
        /// The column has no range check; only its last digit matters, so column 27 gives 7 + 1 = 8
        /// and returns hmCol08.
        /// </summary>
        public static string GetHectometerFilenameWithoutExtension(int column)
        {
            int mod = (column % 10) + 1;

            return HectometerColumn + mod.ToString("00");
        }

        /// <summary>
        /// Rows below 10 map to the kmCol05 folder and rows 10 to 19 to kmCol06, so the row chooses
        /// the kilometer column folder while the 10km and kmRow parts stay fixed.
        /// </summary>
        private static string GetKilometerName(int row)
        {
            if (row < 10)
            {
                return "10kmRow05\\10kmCol05\\kmRow05\\kmCol05\\";
            }
            else if (row < 20)
            {
                return "10kmRow05\\10kmCol05\\kmRow05\\kmCol06\\";
            }
            else
            {
                throw new ArgumentOutOfRangeException("The row (" + row + ") is at an unknown position in the world.");
            }
        }

        // File names for save data.
        public static string GameSaveFile = "AstralisSaveGame";
        /// <summary>
        /// The save names are static fields rather than constants, so they can be reassigned at run
        /// time.
        /// </summary>
        public static string OptionsSaveFile = "AstralisSaveOptions";
        public static string ContainerSaveFile = "AstralisSaveFile";
    }
}
