namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Named begin/end markers around blocks of rendering work, for a GPU frame profiler (PIX).
    /// No such profiler is attached here, so the markers record nothing.
    /// </summary>
    public static class PIXHelper
    {
        /// <summary>
        /// Opens a named marker; every call must be closed by one EndEvent.
        /// </summary>
        public static void BeginEvent(string name)
        {
        }

        public static void EndEvent()
        {
        }
    }
}
