/*
 * Signature a debug command handler follows: host, command name and argument list.
 */
using System.Collections.Generic;

namespace Belmerio.Core.Debugging
{
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);
}
