/*
 * Reads IntermissionBoxContent from compiled content: first a string, which gets a "- " prefix and
 * a " -" suffix, then an eIntermissionType parsed from the same stream. This read order must match
 * the order in which the data was written.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Belmerio.GUI;
using Belmerio.Core;


using Belmerio.Engine.Graphics;

namespace Belmerio
{
    public class IntermissionBoxReader : ContentTypeReader<IntermissionBoxContent>
    {
        protected override IntermissionBoxContent Read(ContentReader input, IntermissionBoxContent existingInstance)
        {
            var content = new IntermissionBoxContent
            {
                Text = "- " + input.ReadString() + " -",
                Type = Enum<eIntermissionType>.Parse(input),
            };

            return content;
        }
    }
}
