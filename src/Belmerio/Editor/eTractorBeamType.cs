/*
 * Two kinds of tractor beam: one for modelling and one for lighting.
 */
namespace Belmerio.Editor
{
    public enum eTractorBeamType
    {
        Modelling,
        Lighting,
    }
}
