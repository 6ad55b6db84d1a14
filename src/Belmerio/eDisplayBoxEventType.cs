/*
 * Display box events: continue, plus navigation, selection and closing of menu boxes.
 */
namespace Belmerio
{
    public enum eDisplayBoxEventType
    {
        Continue,
        MenuBoxNavigate,
        MenuBoxSelectChoice,
        MenuBoxClose
    }
}
