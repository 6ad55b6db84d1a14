/*
 * Calls Lower on any kind of tractor beam, then flares it at medium intensity.
 */
using Belmerio.Core;

namespace Belmerio.Editor
{
    public class LowerCommand : CommandBase
    {
        private readonly BaseTractorBeam _tractorBeam;

        public LowerCommand(BaseTractorBeam tractorBeam)
        {
            _tractorBeam = tractorBeam;
        }

        public override void Execute()
        {
            _tractorBeam.Lower();
            _tractorBeam.Flare(eFlareIntensity.Medium);
        }
    }
}
