/*
 * Six entity category values, with Dialogue first at 0.
 */
namespace Belmerio
{
    public enum eECType
    {
        Dialogue,
        Searchable,
        Openable,
        Officer,
        Health,
        Hostile
    }
}
