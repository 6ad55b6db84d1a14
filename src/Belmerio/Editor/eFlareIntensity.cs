/*
 * Three flare strengths, from small to large, passed to the beam's Flare calls.
 */
namespace Belmerio.Editor
{
    public enum eFlareIntensity
    {
        Small,
        Medium,
        Large
    }
}
