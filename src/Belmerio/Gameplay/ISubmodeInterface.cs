/*
 * Contract for a gameplay submode: behaviour and sprite-drawing members, plus Start and Stop
 * hooks.
 */
using Belmerio.Core;
using Belmerio.GUI.DisplayBoxes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Gameplay
{
    public interface ISubmodeInterface : IBehaviourInterface, IDrawSpritesInterface
    {
        void Start();

        void Stop();
    }
}
