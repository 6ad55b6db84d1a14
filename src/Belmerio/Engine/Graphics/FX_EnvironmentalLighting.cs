/*
 * Wraps the environmental lighting shader and exposes its parameter and technique handles as named
 * fields in nested holder objects. The holders are created with the wrapper, and their fields
 * start out null.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class FX_EnvironmentalLighting : EffectWrapper
    {
        public Params Parameters = new Params();
        public Techs Techniques = new Techs();

        /// <summary>
        /// The verbatim string keeps the backslashes in the content path literal.
        /// </summary>
        public FX_EnvironmentalLighting() : base( @"Shaders\ViewportPass\EnvironmentalLighting" )
        {
        }

        public class Params
        {
            public EffectParameter xAmbientAboveColor;
            public EffectParameter xAmbientBelowColor;

            public EffectParameter xDirectionalLightColor;
            public EffectParameter xDirectionalLightDirection;
            public EffectParameter xDirectionalLightLambertFactor;
            public EffectParameter xDirectionalLightSpecularity;

            public EffectParameter xInverseProjectionMatrix;

            /// <summary>
            /// The camera and frustum handles are grouped together, along with the far clip and the
            /// inverse projection.
            /// </summary>
            public EffectParameter xCameraPosition;
            public EffectParameter xCameraForward;
            public EffectParameter xFarClip;
            public EffectParameter xFrustumEyeToTopLeftRay;
            public EffectParameter xFrustumURay;
            public EffectParameter xFrustumVRay;

            public EffectParameter xNormalMap;
            public EffectParameter xDiffuseMap;

            public EffectParameter xHalfTexel;
        }

        public class Techs
        {
            /// <summary>
            /// This is the only technique the wrapper exposes.
            /// </summary>
            public EffectTechnique DrawLighting;
        }
    }
}
