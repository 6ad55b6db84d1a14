using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    /// <summary>
    /// Contains the environmental lighting attributes that are passed to shaders for the view calculation of light.
    /// </summary>
    public class EnvironmentalLighting
    {
        public Vector3 AmbientAboveColor = new Vector3(0.35f, 0.32f, 0.30f);
        
        public Vector3 AmbientBelowColor = new Vector3(0.30f, 0.32f, 0.35f);
        
        public Vector3 DirectionalLightColor = new Vector3(0.9f, 0.5f, 0.2f);
        
        /// <summary>
        /// Points down along every axis. Only the constructor normalizes it, so a value assigned
        /// later must already be unit length.
        /// </summary>
        public Vector3 DirectionalLightDirection = new Vector3(-1.0f, -1.0f, -1.0f);
        
        /// <summary>
        /// Directional light influence for surface specularity.
        /// </summary>
        public float DirectionalLightSpecularity = 1.0f;
        
        public float GroundSpecularity = 0.35f;
        
        public float MaximumInfluence = 1.0f;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentalLighting"/> class.
        /// </summary>
        public EnvironmentalLighting()
        {
            // Gives (-1, -1, -1) a length of 1, about -0.577 per component.
            DirectionalLightDirection.Normalize();
        }
    }
}
