namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Contract for a HUD element. It is initialized with a fire interval and updated with elapsed
    /// time; it draws images through a SpriteBatch and draws text at a given opacity.
    /// </summary>
    public interface IHudElementInterface
    {
        void Initialize(Game game, float fireInterval);

        void Update(float timeElapsed);

        void DrawImages
        (
            SpriteBatch spriteBatch,
            Color color,
            bool ammoCounterIsVisisble
        );

        void DrawText(float opacity);
    }
}
