/*
 * Fixed absolute Windows directory paths for content, the graphics pipeline build output and
 * shaders.
 */
namespace Belmerio
{
    public static class HardCodedPaths
    {
        /// <summary>
        /// Each path ends in a backslash, so a file name can be appended directly.
        /// </summary>
        public const string CONTENT_DIRECTORY = "C:\\Dev\\trunk\\Belmerio3\\ContentLibrary\\Content\\";
        public const string GRAPHICS_PIPELINE_DIRECTORY = "C:\\Dev\\trunk\\Belmerio3\\GraphicsPipeline\\bin\\x86\\Release\\";
        public const string SHADERS_DIRECTORY = "C:\\Dev\\trunk\\Belmerio3\\ContentLibrary\\Content\\Shaders\\";
    }
}
