namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// The behaviour of an individual Minimap dot.
    /// </summary>
    public enum eMinimapDotBehaviour
    {
        /// <summary>
        /// This dot will remain where it is in its local coordinates,
        /// and never vanish. It doesn't track any entity in the game-world,
        /// or really move about at all in terms of local coordinates
        /// (even when the minimap overlay is rotating and moving about)
        /// </summary>
        ClampToEdge,
        /// <summary>
        /// This dot tracks a particular entity in the game world.
        /// If it's a McGuffin, it will be important, otherwise,
        /// it's just a lowly ivory tower goblin.
        /// </summary>
        VanishAtEdge
    }
}
