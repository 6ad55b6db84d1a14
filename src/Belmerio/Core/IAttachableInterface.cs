/*
 * Contract for anything that exposes a read-only world Position as a Vector3.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    public interface IAttachableInterface
    {
        Vector3 Position { get; }
    }
}
