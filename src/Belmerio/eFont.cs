/*
 * Six font identifiers; Debug is 0 and therefore the default value.
 */
namespace Belmerio
{
    public enum eFont
    {
        Debug,
        Intermission,
        Labels,
        Metallic,
        NumbersOnly,
        Small
    }
}
