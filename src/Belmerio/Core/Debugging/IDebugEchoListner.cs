namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// An object implementing this interface can be added as a DebugEchoListner
    /// for consoles, this allows it to receive notice of any output to the
    /// console and then do with the text what ever it wants with it
    /// </summary>
    public interface IDebugEchoListner
    {
        /// <summary>
        /// Called for every console output line; the message type is given so the listener can pick
        /// a color.
        /// </summary>
        void Echo(DebugCommandMessage messageType, string text);
    }
}
