/*
 * Model subcategories used to group models. The comment-marked sections follow one another with no
 * gaps, so values run from Furniture at 0 to EnginePrimitive at 18.
 */
namespace Belmerio
{
    public enum eModelSubcategory
    {
        // constructed
        Furniture,


        Structures,


        Supplies,

        // ecology
        SmallRocks,


        MediumRocks,


        LargeRocks,


        Trees,


        Bushes,

        // entities
        Creatures,


        Humanoids,


        Pickups,


        Vehicles,


        Weapons,

        // themes
        Factory,


        GasWorks,


        Hydro,


        Military,


        Perimeter,

        // engine
        EnginePrimitive,

        /// <summary>
        /// TOTAL equals 19, the count of real subcategories, so it can size arrays indexed by this
        /// enum.
        /// </summary>
        TOTAL
    }
}
