using System;
using Microsoft.Xna.Framework;
using Belmerio.Core;

namespace Belmerio
{
    /// <summary>
    /// Event args for menu events.
    /// </summary>
    public class MenuEventArgs : EventArgs
    {
        public eMenuEventType Type { get; private set; }            // The type of the event.
        /// <summary>
        /// Either string can be left null, depending on which constructor was used.
        /// </summary>
        public string Cue { get; private set; }                     // Cue id to use pattern.
        public string Arg { get; private set; }                     // Cue to run as an argument.

        // Constructor with no args.
        public MenuEventArgs(eMenuEventType type)
        {
            // Arg and Cue stay null with this constructor.
            Type = type;
        }

        // Constructor that takes an arg that is a cueID.
        public MenuEventArgs(string arg, eMenuEventType type)
        {
            Arg = arg;
            Type = type;
        }

        // Constructor with an arg and a cue to run for that arg.
        public MenuEventArgs(string arg, eMenuEventType type, string cue)
        {
            Arg = arg;
            Type = type;
            Cue = cue;
        }

        // Constructor with a cue but no arg.
        public MenuEventArgs(eMenuEventType type, string cue)
        {
            // Only Arg stays null here; check for null before using it.
            Type = type;
            Cue = cue;
        }

    }
}
