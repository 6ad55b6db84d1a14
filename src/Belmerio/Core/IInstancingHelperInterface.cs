namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Contract for instanced drawing. Models of one type are either drawn at once, optionally with
    /// a texture offset, or queued and later drawn by DrawAndFlushModelQueues; lights are queued
    /// the same way for DrawAndFlushLightQueue.
    /// </summary>
    public interface IInstancingHelperInterface
    {
        /// <summary>
        /// Write-only: callers can set translucency but cannot read it back.
        /// </summary>
        bool Translucency { set; }

        void Dispose();

        void ChooseSetDataOptions();

        void DrawModels(eModelType modelType, Core.CountedArray<Core.ModelInstance> modelInstances);
        void DrawModels(eModelType modelType, Core.CountedArray<Core.ModelInstance> modelInstances, Vector2 textureOffset);

        void QueueModels(eModelType modelType, Core.CountedArray<Core.ModelInstance> modelInstances);
        void DrawAndFlushModelQueues();

        void QueueLights(Core.CountedArray<Core.LightInstance> lightInstances);
        void DrawAndFlushLightQueue();
    }
}
