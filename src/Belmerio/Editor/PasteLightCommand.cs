/*
 * Adds a new light to the shared light list and then flares the beam at large intensity. The light
 * takes the lighting beam's position, radius, colour and power, and its vertical limits come from
 * the camera's indoor/outdoor state.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public class PasteLightCommand : CommandBase
    {
        private const float LIGHT_DEFAULT_EXTENT_UNDERGROUND = 1f;
        private readonly LightingTractorBeam _tractorBeam;
        private readonly List<LightInstance> _lights;

        private readonly Vector2 INDOOR_DEFAULT_ALTITUDE_RANGE = new Vector2(-0.1f, 3.15f);
        private readonly Vector2 OUTDOOR_DEFAULT_ALTITUDE_RANGE = new Vector2(-100f, 100f);

        public PasteLightCommand(LightingTractorBeam tractorBeam, List<LightInstance> lights)
        {
            _tractorBeam = tractorBeam;
            _lights = lights;
        }

        public override void Execute()
        {
            // Indoors the limits are -0.1 to 3.15. In any other state they are -100 to 100, except
            // that the lower bound becomes the terrain altitude at the paste position minus 1; for
            // example, terrain at 12 gives 11 to 100.
            Vector2 altitudeLimits = INDOOR_DEFAULT_ALTITUDE_RANGE;
            if (GlobalAccess.TheCamera.GetData().EnvironmentalState.IndoorOutdoorState != eIndoorOutdoorState.Indoors)
            {
                altitudeLimits = OUTDOOR_DEFAULT_ALTITUDE_RANGE;
                // Vector2 is a value type, so setting X changes only this local copy, not the
                // readonly default range.
                altitudeLimits.X = HitRayHelper.ComputeTerrainAltitude(_tractorBeam.PastePosition) - LIGHT_DEFAULT_EXTENT_UNDERGROUND;
            }

            var newLight = new LightInstance(_tractorBeam.LightPositionAndRadius, _tractorBeam.LightColorAndPower, altitudeLimits);
            _lights.Add(newLight);
            _tractorBeam.Flare(eFlareIntensity.Large);
        }
    }
}
