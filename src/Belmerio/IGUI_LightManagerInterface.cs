/*
 * Contract that exposes GUI lights in a dictionary keyed by int.
 */
using System.Collections.Generic;

namespace Belmerio
{
    public interface IGUI_LightManagerInterface
    {
        Dictionary<int, IGUI_LightInterface> Lights { get; }
    }
}
