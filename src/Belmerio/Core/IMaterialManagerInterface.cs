/*
 * Contract that exposes the fonts texture as a read-only Texture2D.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework.Graphics;

    public interface IMaterialManagerInterface
    {
        Texture2D FontsTexture { get; }
    }
}
