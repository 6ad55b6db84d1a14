/*
 * Re-places the highlighted model on the grid. The constructor records the model's type; Execute
 * computes a snapped position, cuts the highlighted model, and pastes a new model of the recorded
 * type at that position. The position is read before the cut, which removes the model from the
 * list.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public class WiggleModelCommand : CommandBase
    {
        private const float HALF_ALTITUDE_STEP = 0.25f;
        private readonly ModellingTractorBeam _tractorBeam;
        private readonly List<WorldModel> _worldModels;
        private readonly eModelType _modelType;

        public WiggleModelCommand(ModellingTractorBeam tractorBeam, List<WorldModel> worldModels)
        {
            _tractorBeam = tractorBeam;
            _worldModels = worldModels;
            // Reads the highlighted model, so one must be highlighted when the command is created.
            _modelType = _tractorBeam.HighlightedModel.type;
        }

        public override void Execute()
        {
            Vector3 pasteTranslation = GetSnapPosition();
            new CutModelCommand(_tractorBeam, _worldModels).Execute();
            new PasteModelCommand(_tractorBeam, _worldModels, _modelType, pasteTranslation).Execute();
        }

        private Vector3 GetSnapPosition()
        {
            Vector3 position = _tractorBeam.HighlightedModel.position;

            // X and Z truncate toward zero and add 0.5, for example 3.7 -> 3.5 and -1.2 -> -0.5.
            position.X = (int)position.X + 0.5f;
            // Y becomes a multiple of ALTITUDE_STEP after adding 0.25, truncated toward zero. If
            // the step were 0.5, a Y of 1.3 gives (int)(1.55 / 0.5) = 3, so Y becomes 1.5.
            position.Y = (int)((position.Y + HALF_ALTITUDE_STEP) / BaseTractorBeam.ALTITUDE_STEP) * BaseTractorBeam.ALTITUDE_STEP;
            position.Z = (int)position.Z + 0.5f;

            return position;
        }
    }
}
