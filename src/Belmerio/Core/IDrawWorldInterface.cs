/*
 * Contract for the world-drawing stages: single-sided models, model queueing and drawing, additive
 * and negative lighting, particles, and alpha-blended and additive model passes.
 */
namespace Belmerio.Core
{
    public interface IDrawWorldInterface
    {
        void DrawSingleSidedUberModels();

        void QueueModelInstances();
        void DrawModels();

        void QueueAdditiveLighting();
        void QueueNegativeLighting();
        void DrawParticles();
        void QueueAlphaBlendedModelInstances();
        void QueueAdditiveModelInstances();
    }
}
