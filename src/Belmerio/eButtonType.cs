/*
 * Fourteen controller inputs. Each thumbstick and the directional pad counts as one entry, and the
 * shoulder buttons and triggers have separate entries.
 */
namespace Belmerio
{
    public enum eButtonType
    {
        LeftThumbstick,
        DirectionalPad,
        RightThumbstick,
        Back,
        Guide,
        Start,
        XButton,
        AButton,
        YButton,
        BButton,
        RightShoulder,
        RightTrigger,
        LeftTrigger,
        LeftShoulder
    }
}
