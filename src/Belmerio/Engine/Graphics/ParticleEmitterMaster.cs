/*
 * Exposes state inherited from ParticleEmitterBase as read-only properties; the constructor only
 * passes the emitter content to the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Graphics;

namespace Belmerio.Engine.Graphics
{
   public class ParticleEmitterMaster : ParticleEmitterBase
   {
      public EmitterContent EmitterContent        { get { return _emitterContent; } }
      public Effect         GraphicsEffect        { get { return _graphicsEffect; } }
      public EffectParameter ProjectionParameter   { get { return _effectProjectionParameter; } }
      public EffectParameter ViewProjectionParameter  { get { return _effectViewProjectionParameter; } }
      public EffectParameter TimeParameter         { get { return _effectTimeParameter; } }
      /// <summary>
      /// Reads the length of the inherited vertex array, so it throws if that array is null.
      /// </summary>
      public int             TotalVertices         { get { return _particleVertices.Length; } }

      public Microsoft.Xna.Framework.Graphics.BlendState BlendState
      {
         get { return _blendState; }
      }

      public ParticleEmitterMaster(EmitterContent emitterContent)
         : base(emitterContent)
      {
      }
   }
}
