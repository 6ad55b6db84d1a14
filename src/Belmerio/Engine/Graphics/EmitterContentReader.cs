/*
 * Builds an EmitterContent from compiled content by reading each particle emitter setting in turn
 * with ReadObject.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Belmerio.Core.Graphics;



namespace Belmerio.Engine.Graphics
{
    public class EmitterContentReader : ContentTypeReader<EmitterContent>
    {
        /// <summary>
        /// existingInstance is not used; every call returns a newly built object.
        /// </summary>
        protected override EmitterContent Read(ContentReader input, EmitterContent existingInstance)
        {
            // Values are read in the order of this initializer, which must match the order the
            // content was written field for field; reordering or inserting one entry shifts every
            // later value into the wrong setting or type. The texture regions come back as one
            // whole list, and the two Blend values are read last.
            var content = new EmitterContent
            {
                TextureName = input.ReadObject<String>(),
                MaxParticles = input.ReadObject<int>(),
                SpawnRatePerSecond = input.ReadObject<float>(),
                SpawnRateVariance = input.ReadObject<float>(),
                LifetimeInSeconds = input.ReadObject<TimeSpan>(),
                LifetimeVariance = input.ReadObject<float>(),
                SpawnCylinder = input.ReadObject<Vector2>(),
                SpawnOffset = input.ReadObject<Vector3>(),
                EmitterVelocitySensitivity = input.ReadObject<float>(),
                MinHorizontalVelocity = input.ReadObject<float>(),
                MaxHorizontalVelocity = input.ReadObject<float>(),
                MinVerticalVelocity = input.ReadObject<float>(),
                MaxVerticalVelocity = input.ReadObject<float>(),
                Gravity = input.ReadObject<Vector3>(),
                EndVelocity = input.ReadObject<float>(),
                MinRotateSpeed = input.ReadObject<float>(),
                MaxRotateSpeed = input.ReadObject<float>(),
                TextureRegions = input.ReadObject<List<Vector4>>(),
                MinColor = input.ReadObject<Vector4>(),
                MaxColor = input.ReadObject<Vector4>(),
                MinStartSize = input.ReadObject<float>(),
                MaxStartSize = input.ReadObject<float>(),
                MinEndSize = input.ReadObject<float>(),
                MaxEndSize = input.ReadObject<float>(),
                SourceBlend = input.ReadObject<Blend>(),
                DestinationBlend = input.ReadObject<Blend>()
            };

            return content;
        }
    } // EmitterContentReader
} // namespace
