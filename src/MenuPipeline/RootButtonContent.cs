/*
 * Declares a content type that adds no members to BaseMenuItemContent.
 */
namespace MenuPipeline
{
    public class RootButtonContent : BaseMenuItemContent
    {
    }
}
