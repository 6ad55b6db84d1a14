/*
 * Names the collision shape kinds; None is 0, the default value.
 */
namespace Belmerio
{
    public enum eCollisionType
    {
        None,
        Box,
        Cylinder,
        Sphere,
        HalfSphere,
        ThinTree,
        ThickTree,
        Shuttle,
        Hull,
        IsometricLamp,
        FlatBox
    }
}
