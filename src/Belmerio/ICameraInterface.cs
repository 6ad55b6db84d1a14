/*
 * Contract for a camera that is initialized with the Game and updated each frame. It can be aimed
 * at a point with or without an offset, and exposes its state through CameraData.
 */
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public interface ICameraInterface
    {
        void Initialize(Game game);
        void Update(float timeElapsed);
        CameraData GetData();
        void LookAt(Vector3 position);
        void LookAt(Vector3 position, Vector3 offset);
        /// <summary>
        /// Takes a focal distance and returns a 2D position on the heightmap.
        /// </summary>
        Vector2 GetHeightmapCenterPosition(float unitFocalDistance);
        void DriftPitchTowards(float pitch, float timeElapsed);
        void DrawDebugInformation();
    }
}
