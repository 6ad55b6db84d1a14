/*
 * Holds a single settable Text string and has no other state or behavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace Belmerio
{
    public class NarrativeBoxContent
    {
        public string Text { get; set; }
    }
}
