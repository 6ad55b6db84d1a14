/*
 * Builds an EnvironmentalLighting from content data, always as a new object; the read order must
 * match the order in which the fields were written.
 */
namespace Belmerio.Engine.Graphics
{
    using Belmerio.Core;
    using Microsoft.Xna.Framework.Content;

    public class EnvironmentalLightingReader : ContentTypeReader<EnvironmentalLighting>
    {
        protected override EnvironmentalLighting Read(ContentReader input, EnvironmentalLighting existingInstance)
        {
            // Object initializers run in source order, so the three colors are read first, then
            // the three floats.
            return new EnvironmentalLighting { AmbientAboveColor = input.ReadVector3(), AmbientBelowColor = input.ReadVector3(), DirectionalLightColor = input.ReadVector3(), DirectionalLightSpecularity = input.ReadSingle(), GroundSpecularity = input.ReadSingle(), MaximumInfluence = input.ReadSingle() };
        }
    }
}
