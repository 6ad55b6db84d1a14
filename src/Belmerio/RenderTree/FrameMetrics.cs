/*
 * Six integer tallies of models, model triangles, instanced models and lights, particle effects
 * and character entities; Clear sets every one back to zero.
 */
namespace Belmerio.RenderTree
{
    public struct FrameMetrics
    {
        public int UberModels;
        public int UberModelTriangles;
        public int InstancedModels;
        public int InstancedLights;
        public int ParticleEffects;
        public int CharacterEntities;

        public void Clear()
        {
            UberModels = 0;
            UberModelTriangles = 0;
            InstancedModels = 0;
            InstancedLights = 0;
            ParticleEffects = 0;
            CharacterEntities = 0;
        }
    }
}
