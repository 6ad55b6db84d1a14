/*
 * Content reader that builds a new ConvexHull, ignoring any existing instance, by reading the
 * lower Y, the upper Y and then the vertex list; this order must match how the content was
 * written.
 */
using Belmerio;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Physics
{
    public class ConvexHullReader : ContentTypeReader<ConvexHull>
    {
        protected override ConvexHull Read(ContentReader input, ConvexHull existingInstance)
        {
            var result = new ConvexHull();
            result.LowerY = input.ReadSingle();
            result.UpperY = input.ReadSingle();
            result.Vertices = input.ReadObject<List<Vector2>>();
            return result;
        }
    }
}
