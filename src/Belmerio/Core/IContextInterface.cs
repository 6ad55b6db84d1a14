namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A top-level game context that updates and draws the world and sprites. GUI drawing is left
    /// out for the reason given below.
    /// </summary>
    public interface IContextInterface :
        IBehaviourInterface,
        IDrawWorldInterface,
        // NOTE: You cannot add IDrawGUIInterface because you must then handle
        // DrawText() manually, either item by item - see Gameplay - or use 
        // a DrawTextAll(), e.g., see Menu, MissionBriefingScreen.
        IDrawSpritesInterface
    {
        /// <summary>
        /// LoadContent runs first, then PostLoadContent for setup that needs everything already
        /// loaded.
        /// </summary>
        void LoadContent(Game game);
        void PostLoadContent();

        void Start();
        void Stop();

        /// <summary>
        /// False stops officer input while this context is active.
        /// </summary>
        bool AllowOfficerInput { get; }
    }
}
