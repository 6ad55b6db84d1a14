/*
 * An icon whose screen position and offset can be set, drawn from an entity's world position.
 */
namespace Belmerio.Core
{
    public interface IWorldIconInterface
    {
        Microsoft.Xna.Framework.Vector2 ScreenPosition { get; set; }
        Microsoft.Xna.Framework.Vector2 ScreenOffset { get; set; }
        void Draw(Microsoft.Xna.Framework.Vector3 entityPosition);
    }
}
