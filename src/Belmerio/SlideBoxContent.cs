/*
 * Data holder naming a slide box type and a RemoveOn string.
 */
using System.Xml.Serialization;

namespace Belmerio
{
    public class SlideBoxContent
    {
        public eSlideBoxType Type { get; set; }
        public string RemoveOn { get; set; }
    }
}
