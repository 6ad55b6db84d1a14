/*
 * Points the EffectWrapper base at the ground cover shader path and groups the shader's parameters
 * and draw technique into the Params and Techs holders, whose fields this class never assigns.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class FX_GroundCoverRenderer : EffectWrapper
    {
        public FX_GroundCoverRenderer()
            : base(@"Shaders\Heightmaps\GroundCover")
        {
        }

        public Params Parameters = new Params();
        public class Params
        {
            public EffectParameter xWorldPosition;
            public EffectParameter xView;
            public EffectParameter xViewProjection;
            public EffectParameter xFarClip;
            public EffectParameter xCameraPosition;
        }

        public Techs Techniques = new Techs();
        public class Techs
        {
            public EffectTechnique Draw;
        }
    }
}
