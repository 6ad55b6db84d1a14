/*
 * Plain data holder for one particle emitter's settings: texture, timing, spawn volume, velocity,
 * rotation, gravity, colour, size and blend ranges, with defaults given by field initializers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core.Graphics
{
    public class EmitterContent
    {
        public const float TEXTURE_BREADTH = 1024f;

        public string TextureName;

        #region Timing

        /// <summary>
        /// Despite its name this is a TimeSpan, defaulting to one second.
        /// </summary>
        public TimeSpan LifetimeInSeconds = TimeSpan.FromSeconds(1.0);
        public float LifetimeVariance;
        public int MaxParticles = 100;
        public float SpawnRatePerSecond = 30.0f;
        public float SpawnRateVariance = 0.2f;

        #endregion

        #region Emit volume

        /// <summary>
        /// Radius is along the x axis.
        /// Height is along the y axis.
        /// </summary>
        public Vector2 SpawnCylinder = Vector2.One;
        public Vector3 SpawnOffset = Vector3.Zero;
        public float EmitterVelocitySensitivity = 1.0f;
        /// <summary>
        /// Velocity, rotation, colour and size settings come as Min/Max pairs bounding a range.
        /// </summary>
        public float MinHorizontalVelocity;
        public float MaxHorizontalVelocity;
        public float MinVerticalVelocity;
        public float MaxVerticalVelocity;
        public float MinRotateSpeed;
        public float MaxRotateSpeed;

        #endregion

        public Vector3 Gravity = Vector3.Zero;
        public float EndVelocity = 1.0f;
        /// <summary>
        /// Starts empty, so the emitter has no texture regions until some are added.
        /// </summary>
        public List<Vector4> TextureRegions = new List<Vector4>();
        /// <summary>
        /// Both colour bounds default to opaque white, so particles are untinted unless either is
        /// changed.
        /// </summary>
        public Vector4 MinColor = Color.White.ToVector4();
        public Vector4 MaxColor = Color.White.ToVector4();
        /// <summary>
        /// All four sizes default to 100, so particles keep a constant size unless these are
        /// changed.
        /// </summary>
        public float MinStartSize = 100.0f;
        public float MaxStartSize = 100.0f;
        public float MinEndSize = 100.0f;
        public float MaxEndSize = 100.0f;
        /// <summary>
        /// This default pair, SourceAlpha with InverseSourceAlpha, gives ordinary alpha blending.
        /// </summary>
        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;
    }
}
