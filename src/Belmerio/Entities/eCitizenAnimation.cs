/*
 * Two citizen animation states: conversing or not.
 */
namespace Belmerio.Entities
{
    public enum eCitizenAnimation
    {
        CONVERSING,
        NOT_CONVERSING
    }
}
