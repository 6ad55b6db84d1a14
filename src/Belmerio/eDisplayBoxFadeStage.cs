/*
 * The three fade stages of a display box, with FADING_IN first.
 */
namespace Belmerio
{
    public enum eDisplayBoxFadeStage
    {
        FADING_IN,
        FULLY_OPAQUE,
        FADING_OUT
    }
}
