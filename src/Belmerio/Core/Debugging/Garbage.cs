/*
 * Eighteen named categories with explicit values 0 through 17, so each member's number stays fixed
 * regardless of declaration order.
 */
namespace Belmerio.Core.Debugging
{
    public enum Garbage
    {
        Debugging = 0,
        Entities = 1,

        SOLLETRO_Context = 2,
        SOLLETRO_DeferredRenderer = 3,
        SOLLETRO_ProfileManager = 4,
        SOLLETRO_Sprites = 5,

        /// <summary>
        /// Inserting a member here means renumbering later entries, or values collide.
        /// </summary>
        GarbageTracerItself = 6,

        GC_AudioManager = 7,
        GC_CameraManager = 8,
        GC_EntityManager = 9,
        GC_ForceFeedbackManager = 10,
        GC_InputManager = 11,
        GC_ProjectileManager = 12,
        GC_RenderTree = 13,

        SceneUpdate = 14,
        SceneDraw = 15,
        Subsystem = 16,
        VisualEffectsManager = 17
    }
}
