namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Used by the debug command console to colorize echoed messages to the console
    /// </summary>
    public enum DebugCommandMessage { Standard = 1, Error, Warning }
}
