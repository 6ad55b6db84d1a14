/*
 * Defines three transition values in the menu library: None, Intro and Outro.
 */
namespace Belmerio.GUI.MenuLibrary
{
    public enum eTransitionDirection
    {
        None,
        Intro,
        Outro
    }
}
