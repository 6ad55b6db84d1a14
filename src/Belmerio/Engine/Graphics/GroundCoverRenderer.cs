/*
 * Provides one lazily created, process-wide ground cover renderer. Initialize stores the ground
 * miner, LoadContent creates the render effect, and Draw brackets a named profiling event.
 */
using Belmerio;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public sealed class GroundCoverRenderer
    {
        public const  float PHYSICAL_SIZE                 = 100.0f;

        /// <summary>
        /// Volatile, so the unlocked first null check sees an instance only after another thread
        /// has fully published it.
        /// </summary>
        private static volatile GroundCoverRenderer _instance;

        private static readonly object _syncRoot = new object();
        
        private GroundMiner             _groundMiner;
        private FX_GroundCoverRenderer  _renderEffect;

        public static GroundCoverRenderer Instance
        {
            get
            {
                // Double-checked locking. The outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both passed the outer check from each
                // creating one.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new GroundCoverRenderer();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the renderer.
        /// </summary>
        private GroundCoverRenderer()
        {
        }

        public void Initialize(Game game, GroundMiner groundMiner)
        {
            _groundMiner = groundMiner;
        }

        public void LoadContent()
        {
            _renderEffect = new FX_GroundCoverRenderer();
        }

        public void Draw()
        {
            PIXHelper.BeginEvent("GroundCoverRenderer.Draw()");

            PIXHelper.EndEvent();
        }
    }
}
