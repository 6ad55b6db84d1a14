/*
 * Four entity states; Awake is 0 and therefore the default value.
 */
namespace Core
{
    public enum eEntityState
    {
        Awake,
        Sleeping,
        Dying,
        Dead
    }
}
