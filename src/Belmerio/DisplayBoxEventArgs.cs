/*
 * Event arguments carrying a display-box event type; the parameterless constructor leaves
 * EventType at its enum default.
 */
using System;

namespace Belmerio
{
    public class DisplayBoxEventArgs : EventArgs
    {
        public eDisplayBoxEventType EventType;

        public DisplayBoxEventArgs() : base()
        { 
        }
        public DisplayBoxEventArgs(eDisplayBoxEventType eventType) : base()
        {
            this.EventType = eventType;
        }
    }
}
