/*
 * Enumerates the three playback styles an animation can use.
 */
namespace Belmerio.Engine.Graphics
{
    public enum AnimationPlaybackStyle
    {
        Once,
        Loop,
        Clamp
    }
}
