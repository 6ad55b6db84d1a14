/*
 * Event arguments holding a GUI event type in a settable property, which defaults to the enum's
 * zero value.
 */
using System;

namespace Belmerio
{
    public class GUIEventArgs : EventArgs
    {
        public eGUIEventType EventType { get; set; }

        public GUIEventArgs() : base() { }
        public GUIEventArgs(eGUIEventType type) : base()
        {
            this.EventType = type;
        }
    }
}
