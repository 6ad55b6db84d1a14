/*
 * Substance kinds. None is 0, so it is the default value; ICollisionSystem passes a substance by
 * ref.
 */
namespace Belmerio
{
    public enum eSubstance
    {
        None,
        BloodHumanoid,
        BloodMacropusUrchin,
        BloodMacropusEchinod,
        Concrete,
        Foliage,
        Gravel,
        Liquid,
        Metal,
        Plaster,
    }
}
