/*
 * Wraps the ground miner heightmap shader at a fixed content path and groups handles for its two
 * parameters and its Draw technique.
 */
namespace Belmerio.Engine.Graphics
{
    using Microsoft.Xna.Framework.Graphics;

    public class FX_GroundMinerHeightmap : EffectWrapper
    {
        public FX_GroundMinerHeightmap.Params Parameters = new FX_GroundMinerHeightmap.Params();
        public FX_GroundMinerHeightmap.Techs Techniques = new FX_GroundMinerHeightmap.Techs();

        public FX_GroundMinerHeightmap()
            : base("Shaders\\ViewportPass\\GroundMinerHeightmap")
        {
        }

        /// <summary>
        /// Handle fields in Params and Techs start as null and are not assigned in this class.
        /// </summary>
        public class Params
        {
            public EffectParameter xHalfTexel;
            public EffectParameter xTextureMap;
        }

        public class Techs
        {
            public EffectTechnique Draw;
        }
    }
}
