/*
 * Two aiming modes; TargetLock is zero, so it is the default.
 */
namespace Belmerio.Core
{
    public enum eAimingType { TargetLock, OverTheShoulder }
}
