namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// And object implement this interface can be registered with a console
    /// as an execution delegate for the give command.  This allows multiple
    /// objects to register for the the same command but only have new 
    /// instances of an object replace all pervious instances of the
    /// same object previously registered
    /// </summary>
    public interface IDebugCommandExecutioner
    {
        /// <summary>
        /// Gets only the command text, so an implementation must parse any arguments itself.
        /// </summary>
        void ExecuteCommand(string command);
    }
}
