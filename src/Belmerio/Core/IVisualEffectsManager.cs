namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Particles, temporary lights and effect instances.
    /// </summary>
    public interface IVisualEffectsManager
    {
        void Update(float timeElapsed);

        /// <summary>
        /// Returns the number of particles drawn.
        /// </summary>
        int DrawParticles(GraphicsDevice graphicsDevice);

        /// <summary>
        /// Returns the number of lights to pass to IInstancingHelperInterface::DrawAndFlushLightQueue().
        /// </summary>
        int QueueLights();

        /// <summary>
        /// For impacts against things, e.g., a native muzzle or some other form of collateral damage.
        /// </summary>
        void InstantiateTemporaryLight(Vector3 position, FlashSettings flashSettings);

        /// <summary>
        /// Effects are queued, then drawn on a later update.
        /// </summary>
        void QueueEffect(eVisualEffect visualEffect, KineticEnergyEventArgs args);

        void QueueEffect(eVisualEffect visualEffect, Vector3 position, Vector3 velocity);

        void Register(PointLightBatch lightBatch);

        /// <summary>
        /// The handle identifies an effect instance to stop.
        /// </summary>
        void DeactivateEffectInstance(int targetHandle);
    }
}
