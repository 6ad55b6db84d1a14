/*
 * Removes the model that the modelling tractor beam highlights from the shared world-model list,
 * then flares the beam; an out-of-range highlight index does nothing.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.Editor
{
    public class CutModelCommand : CommandBase
    {
        private readonly ModellingTractorBeam _tractorBeam;
        private readonly List<WorldModel> _worldModels;

        public CutModelCommand(ModellingTractorBeam tractorBeam, List<WorldModel> worldModels)
        {
            _tractorBeam = tractorBeam;
            _worldModels = worldModels;
        }

        public override void Execute()
        {
            int cutModelIndex = _tractorBeam.HighlightedModelIndex;
            // The index is valid only when 0 <= index < Count. For example, with 3 models an index
            // of -1 or 3 skips both the removal and the flare.
            bool modelValidForCut = cutModelIndex < _worldModels.Count && !(cutModelIndex < 0);

            if (modelValidForCut)
            {
                _worldModels.RemoveAt(cutModelIndex);
                _tractorBeam.Flare(eFlareIntensity.Medium);
            }
        }
    }
}
