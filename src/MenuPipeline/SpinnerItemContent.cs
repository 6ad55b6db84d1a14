/*
 * A spinner entry's text label paired with its value string.
 */
namespace MenuPipeline
{
    public class SpinnerItemContent
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
