/*
 * Groups handles for the buffer recovery effect, namely a projection, far clip, half texel, depth
 * and color maps, and one technique, and passes the shader path to the EffectWrapper base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
   public class FX_BufferRecovery : EffectWrapper
   {
      public Params Parameters = new Params();
      public class Params
      {
         public EffectParameter xProjection;
         public EffectParameter xFarClip;
         public EffectParameter xHalfTexel;
         public EffectParameter xDepthMap;
         public EffectParameter xColorMap;
      }

      public Techs Techniques = new Techs();
      public class Techs
      {
         public EffectTechnique RecoverColorAndDepth;
      }

      public FX_BufferRecovery() : base("Shaders\\ViewportPass\\BufferRecovery") { }
   }
}
