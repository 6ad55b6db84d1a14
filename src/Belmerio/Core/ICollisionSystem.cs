/*
 * Contract for collision queries against the world and against a single entity, plus a debug draw
 * that takes view and projection matrices.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public interface ICollisionSystem
    {
        /// <summary>
        /// Tests the segment from start to end. finalPosition is out, so every implementation must
        /// assign it; substance is ref, so it arrives already set and may be changed.
        /// </summary>
        bool IsCollidingWithWorld(
            Vector3 start,
            Vector3 end,
            out Vector3 finalPosition,
            ref eSubstance substance);

        bool IsCollidingWithEntity(Vector3 position, IBaseEntityInterface baseEntity);

        void DebugDraw(GraphicsDevice device, Matrix view, Matrix projection);
    }
}
