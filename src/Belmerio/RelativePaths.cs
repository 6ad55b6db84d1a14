/*
 * Holds, as string constants, the relative directories the game uses for content, metadata, world
 * data, audio, models, materials and shaders; several are built by joining shorter constants.
 * ResolveTokenizedPath lets data strings name any of these constants in the form ($Name) and swaps
 * in the constant's value at run time.
 */
namespace Belmerio
{
    public static class RelativePaths
    {
        // Content Directory
        public const string ContentDirectory = @"Content\";
        /// <summary>
        /// These climb two directory levels before entering ContentLibrary\Content, so they depend
        /// on the directory the process runs from.
        /// </summary>
        public const string ContentProcessorsContentDirectory = @"..\..\ContentLibrary\Content\";
        public const string UbermodelProcessorShadersDirectory = @"..\..\ContentLibrary\Content\Shaders\";
        public const string UbermodelProcessorMultiMapsDirectory = @"..\..\ContentLibrary\Content\Materials\MultiMaps\";
        public const string MetadataDirectory = @"Metadata\";
        public const string MetadataFrontEndCutScenesDirectory = @"Metadata\FrontEnd\CutScenes\";
        public const string MetadataMaterialsDirectory = @"Metadata\Materials\";
        public const string MetadataModelsDirectory = @"Metadata\Models\";
        public const string MetadataChapter01Directory = @"Metadata\Chapter01\";
        public const string MetadataChapter01CutscenesDirectory = @"Metadata\Chapter01\CutScenes\";
        public const string MetadataChapter01EntitiesMobsDirectory = @"Metadata\Chapter01\Entities\Creatures\";
        public const string MetadataChapter01EntitiesHumanoidsDirectory = @"Metadata\Chapter01\Entities\Humanoids\";
        public const string MetadataChapter01EntitiesObjectsDirectory = @"Metadata\Chapter01\Entities\Objects\";
        public const string MetadataChapter01EnvironmentalStatesDirectory = @"Metadata\Chapter01\EnvironmentalStates\";
        public const string MetadataMenusDirectory = @"Metadata\Menus\";
        /// <summary>
        /// Joined at compile time, so it resolves to Metadata\Menus\Dev\.
        /// </summary>
        public const string MetadataDevMenusDirectory = MetadataMenusDirectory + @"Dev\";
        public const string MetadataSettingsDirectory = @"Metadata\Settings\";
        public const string WorldDirectory = @"World\";
        public const string IMC_Kilometer05 = @"10kmRow05\10kmCol05\kmRow05\kmCol05\";
        public const string IMC_Kilometer06 = @"10kmRow05\10kmCol05\kmRow05\kmCol06\";
        public const string SoundEffectsDirectory = @"AudioContent\Audio\";
        /// <summary>
        /// Starts with ..\, so it resolves to ..\AudioContent\Audio\AdjustableSounds\Environment\,
        /// one level above where SoundEffectsDirectory is taken from.
        /// </summary>
        public const string SoundEffectsAdjustableSoundsEnvironmentDirectory = @"..\" + SoundEffectsDirectory + @"AdjustableSounds\Environment\";
        public const string SoundEffects_TEMPORARY_DIRECTORY_GUIMenus = @"GUI\Menus\";
        public const string FontsDirectory = @"Fonts\";
        public const string ModelsDirectory = @"XSI\ContentLibrary\Models\";
        public const string ModelsEngineDirectory = ModelsDirectory + @"Engine\";
        public const string ModelsCommissar01Directory = ModelsDirectory + @"Humanoids\IMC\Commissar01\";
        public const string ModelsSoldier01Directory = ModelsDirectory + @"Humanoids\IMC\IMC_Soldier01\";
        public const string ModelsGuard01Directory = ModelsDirectory + @"Humanoids\IMC\Guard01\";
        public const string ModelsCitizen01Directory = ModelsDirectory + @"Humanoids\Citizens\";
        public const string MaterialsDirectory = @"Materials\";
        public const string CubeMapsDirectory = @"Materials\CubeMaps\";
        public const string OutdoorOvercastCubeMapDirectory = @"Materials\CubeMaps\OutdoorOvercast\";
        public const string OutdoorRainCubeMapDirectory = @"Materials\CubeMaps\OutdoorRain\";
        public const string OutdoorSunshineCubeMapDirectory = @"Materials\CubeMaps\OutdoorSunshine\";
        public const string WaterMapsDirectory = @"Materials\WaterMaps\";
        public const string DiffuseMapsDirectory = @"Materials\DiffuseMaps\";
        public const string MultiMapsDirectory = @"Materials\MultiMaps\";
        public const string TerrainMapsDirectory = @"Materials\TerrainMaps\";
        public const string DataMapsDirectory = @"Materials\DataMaps\";
        public const string GUIDiffuseMapsDirectory = MaterialsDirectory + @"DiffuseMaps\GUI\";
        public const string GUIMultiMapsDirectory = MaterialsDirectory + @"MultiMaps\GUI\";
        public const string GUIFacesDiffuseMapsDirectory = GUIDiffuseMapsDirectory + @"Faces\";
        public const string TranslucentDiffuseMapsDirectory = MaterialsDirectory + @"DiffuseMaps\Translucent\";
        public const string TranslucentMultiMapsDirectory = MaterialsDirectory + @"MultiMaps\Translucent\";
        public const string ShadersDirectory = @"Shaders\";
        public const string ShadersViewportPassDirectory = @"Shaders\ViewportPass\";
        public const string ShadersHeightmapsDirectory = @"Shaders\Heightmaps\";
        /// <summary>
        /// Climbs four levels to reach MetadataContent\Content\.
        /// </summary>
        public const string HACK_TO_REACH_WORLD_DIRECTORY = @"..\..\..\..\MetadataContent\Content\";
        public const string VisualEffectsDirectory = MetadataDirectory + @"VisualEffects\";
        /// <summary>
        /// Climbs five levels, one more than HACK_TO_REACH_WORLD_DIRECTORY.
        /// </summary>
        public const string StatisticsDirectory = @"..\..\..\..\..\Assets\Statistics\";

        #region Tokenized Paths
        // Tokenized Relative Paths
        private const string TokenizedPathPrefix = "($";
        /// <summary>
        /// The prefix and postfix wrap a constant's name to form a token, for example
        /// ($FontsDirectory).
        /// </summary>
        private const string TokenizedPathPostfix = ")";

        /// <summary>
        /// Replaces every ($Name) token with the value of the public constant called Name and
        /// returns the result. Null or empty input gives string.Empty, and tokens that match no
        /// constant are left unchanged. Example: "($FontsDirectory)Main" becomes "Fonts\Main".
        /// </summary>
        public static string ResolveTokenizedPath(string tokenizedPath)
        {
            if (string.IsNullOrEmpty(tokenizedPath)) return string.Empty;

            // GetFields with no binding flags returns only public fields, so the private prefix
            // and postfix can never act as tokens. This reflection lookup runs on every call.
            var fields = typeof(RelativePaths).GetFields();

            string tempPathToken;
            foreach (var field in fields)
            {
                tempPathToken = TokenizedPathPrefix + field.Name + TokenizedPathPostfix;

                // Makes a single pass over the fields, so a value that itself contained a token
                // would stay unresolved unless that token's field came later in the list.
                if (tokenizedPath.Contains(tempPathToken))
                {
                    // Constants are static, so GetValue takes null as the instance; Replace swaps
                    // every occurrence of the token.
                    tokenizedPath = tokenizedPath.Replace(tempPathToken, field.GetValue(null).ToString());
                }
            }

            return tokenizedPath;
        }
        #endregion
    }
}
