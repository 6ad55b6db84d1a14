/*
 * Menu slider content with a float range and an integer width, which the constructor sets to 0, 1
 * and 11.
 */
namespace MenuPipeline
{
    public class MenuSliderContent : BaseMenuItemContent
    {
        private const float DEFAULT_MIN = 0f;
        private const float DEFAULT_MAX = 1f;
        private const int DEFAULT_WIDTH = 11;

        public float Maximum { get; set; }
        public float Minimum { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// All three properties have public setters, so loaded content can replace these defaults.
        /// </summary>
        public MenuSliderContent()
        {
            Maximum = DEFAULT_MAX;
            Minimum = DEFAULT_MIN;
            Width = DEFAULT_WIDTH;
        }
    }
}
