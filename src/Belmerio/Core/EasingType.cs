/*
 * Easing curve kinds. Their implicit values run from Step as 0 to Quintic as 6.
 */
namespace Belmerio.Core
{
    public enum EasingType
    {
        Step,
        Linear,
        Sine,
        Quadratic,
        Cubic,
        Quartic,
        Quintic,
    }
}
