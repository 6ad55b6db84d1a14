/*
 * Names the menu events: navigation, root-menu and context switches, developer rebuilds, front-end
 * game starts, widget actions, gameplay and editor commands, and enable/disable. The values are
 * implicit and follow declaration order.
 */
namespace Belmerio
{
    public enum eMenuEventType
    {
        /// <summary>
        /// Up is 0, so a default-initialised eMenuEventType reads as Up, not Invalid.
        /// </summary>
        Up,
        Down,
        Left,
        Right,
        CloseRootMenu,
        SwitchToEditorContext,
        PurchaseTheGame,
        RestartMenu,

        Editor_PrintStatistics,

        Dev_RebuildCommissar,
        Dev_RebuildEchinod,
        Dev_RebuildUrchin,
        Dev_RebuildGuard,
        Dev_RebuildCitizen,

        FrontEnd_StartGameEasy,
        FrontEnd_StartGameNormal,
        FrontEnd_StartGameHardcore,
        FrontEnd_StartGameCommissar,
        FrontEnd_ContinueGame,
        FrontEnd_QuitToDashboard,
        Navigate,
        Press,
        Cancel,
        OptionsMove,
        Slide,
        /// <summary>
        /// Invalid is 25, not 0, so it is a value that has to be set explicitly.
        /// </summary>
        Invalid,
        Spin,
        Expand,

        Gameplay_Controls,
        Gameplay_ReturnToFrontEnd,
        Gameplay_Credits,


        Editor_LoadHectometer,
        Editor_SaveHectometer,
        Editor_GenerateHeatmap,
        Editor_ApplyAutomaticAltitude,
        Editor_TogglePerformanceGrid,
        Editor_SwitchToGameplayContext,

        ENABLE,
        DISABLE
    }
}
