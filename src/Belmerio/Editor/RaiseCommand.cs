/*
 * Command that calls Raise on the tractor beam and then shows a medium flare. It holds only the
 * beam.
 */
using Belmerio.Core;

namespace Belmerio.Editor
{
    public class RaiseCommand : CommandBase
    {
        private readonly BaseTractorBeam _tractorBeam;

        public RaiseCommand( BaseTractorBeam tractorBeam )
        {
            _tractorBeam = tractorBeam;
        }
        public override void Execute()
        {
            _tractorBeam.Raise();
            _tractorBeam.Flare( eFlareIntensity.Medium );
        }
    }
}
