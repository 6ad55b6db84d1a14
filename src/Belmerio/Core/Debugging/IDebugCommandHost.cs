namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// The console a debug command runs in: it takes echoed output and executes commands.
    /// </summary>
    public interface IDebugCommandHost : IDebugEchoListner, IDebugCommandExecutioner
    {
    }
}
