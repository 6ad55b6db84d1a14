/*
 * Two controller layouts; Default is 0 and therefore the default value.
 */
namespace Belmerio
{
    public enum eControllerLayout
    {
        Default,
        Southpaw,
     
    }
}
