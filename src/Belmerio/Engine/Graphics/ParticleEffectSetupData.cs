/*
 * Carries the effect type, start position, velocity and attached entity used to set up a particle
 * effect.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
    public struct ParticleEffectSetupData
    {
        public eVisualEffect VisualEffect;

        public Vector3 Position;
        public Vector3 Velocity;

        public IBaseEntityInterface EntityAttachedTo;
    }
}
