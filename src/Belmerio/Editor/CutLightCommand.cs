/*
 * Removes the light the tractor beam currently highlights from the light list it was given, then
 * shows a medium flare. If the highlighted index is outside 0 to Count-1, it does nothing, not
 * even the flare.
 */
using System.Collections.Generic;
using Belmerio.Core;

namespace Belmerio.Editor
{
    public class CutLightCommand : CommandBase
    {
        private readonly LightingTractorBeam _tractorBeam;
        private readonly List<LightInstance> _lights;

        public CutLightCommand( LightingTractorBeam tractorBeam, List<LightInstance> lights )
        {
            _tractorBeam = tractorBeam;
            _lights  = lights;
        }
        public override void Execute()
        {
            int highlightedLightIndex = _tractorBeam.HighlightedLightIndex;
            // Both bounds are checked. For example, an index of -1, or one equal to Count, means
            // no light is highlighted.
            bool isHighlightingALight = ( highlightedLightIndex < _lights.Count ) && ( highlightedLightIndex >= 0 );
            if ( isHighlightingALight )
            {
                // The list is the caller's own instance, so the removal shows up there. Every
                // later light moves down one index.
                _lights.RemoveAt( highlightedLightIndex );
                _tractorBeam.Flare( eFlareIntensity.Medium );
            }
        }

    }
}
