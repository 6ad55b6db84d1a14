/*
 * Gives typed access to the ground miner splatmap shader: the constructor passes its content path
 * to the EffectWrapper base, Parameters holds one EffectParameter field per shader input and
 * Techniques holds the Draw technique.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    //####################################################################
    ///<summary>
    ///Wrapper for the ground miner splatmap effect.
    ///</summary>
    
    public class FX_GroundMinerSplatmap : EffectWrapper {

        // ------------------------------------------------
        // Variables
        // ------------------------------------------------
        public Params Parameters = new Params();
        /// <summary>
        /// Both holder objects are created along with the wrapper, but the fields inside them start
        /// null until something assigns them.
        /// </summary>
        public Techs Techniques = new Techs();

        // ------------------------------------------------
        // Constructor
        // ------------------------------------------------
        public FX_GroundMinerSplatmap() : base("Shaders\\ViewportPass\\GroundMinerSplatmap") {}
        
        // ------------------------------------------------
        // Sub-Classes
        // ------------------------------------------------
        public class Params {
            public EffectParameter xHalfTexel; 
            public EffectParameter xTextureMap;
        }

        public class Techs {
            public EffectTechnique Draw;
        }
    }
}
