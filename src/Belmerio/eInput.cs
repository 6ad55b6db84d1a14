/*
 * Names the input actions: tractor-beam editing, editor menus, GUI navigation, run-and-gun combat,
 * conversations and unit selection. The values are implicit and positional, starting with
 * TogglePauseMenu at 0. Inserting a member shifts every later value by one, so any integer stored
 * for an input, or used as an index for one, would then name a different action.
 */
namespace Belmerio
{
    public enum eInput
    {
        TogglePauseMenu,
        StartGame,

        PerformanceGridPreviousModel,
        PerformanceGridNextModel,

        /// <summary>
        /// The tractor-beam block holds twenty actions, with values 4 through 23.
        /// </summary>
        TractorBeamCut,
        TractorBeamPaste,
        TractorBeamWiggleModel,
        TractorBeamCutModeModifier,
        TractorBeamCycleThroughStates,
        TractorBeamRaiseTerrain,
        TractorBeamLowerTerrain,
        TractorBeamPreviousModel,
        TractorBeamNextModel,
        TractorBeamRotateAnticlockwise,
        TractorBeamRotateClockwise,
        TractorBeamLower,
        TractorBeamRaise,
        TractorBeamIncreaseDiameter,
        TractorBeamDecreaseDiameter,
        TractorBeamAccelerate,
        TractorBeamUp,
        TractorBeamDown,
        TractorBeamLeft,
        TractorBeamRight,

        EditorMenuUp,
        EditorMenuDown,
        EditorMenuLeft,
        EditorMenuRight,
        EditorPreviousVisualEffect,
        EditorNextVisualEffect,

        GoToPreviousDisplayBox,
        GoToNextDisplayBox,
        EndConversation,

        RunAndGunSprint,

        GoToPreviousCutScene,
        GoToNextCutScene,

        /// <summary>
        /// The GUI_ block runs from 36 (GUI_ScrollUp) to 46 (GUI_BuyGame).
        /// </summary>
        GUI_ScrollUp,
        GUI_ScrollDown,
        GUI_ScrollLeft,
        GUI_ScrollRight,
        GUI_DPadUp,
        GUI_DPadDown,
        GUI_DPadLeft,
        GUI_DPadRight,
        GUI_Select,
        GUI_Cancel,
        GUI_BuyGame,

        ToggleDevMenu,

        DeathRespawnPlayer,
        DeathRestartChapter,

        RunAndGunInteract,
        RunAndGunSearch,
        RunAndGunJump,
        RunAndGunCollectWeapon,
        RunAndGunAim,
        RunAndGunFire,
        RunAndGunFireBlind,
        RunAndGunUseSecondaryWeapon,
        RunAndGunUseSecondaryWeaponBlind,
        RunAndGunReload,
        RunAndGunZoom,

        RunAndGunSwapWeapons,
        RunAndGunSwapToSideArm,

        RunAndGunKick,
        RunAndGunPlaceSaveBeacon,

        ConversationExit,

        UnitSelectionPreviousOfficer,
        UnitSelectionNextOfficer,
        UnitSelectionConfirmSelection,

        /// <summary>
        /// MouseClick0 is 69, the last real action, which puts Total at 70.
        /// </summary>
        MouseClick0,

        /// <summary>
        /// Total is a count sentinel; new inputs go above it so it keeps equal to the number of
        /// inputs.
        /// </summary>
        Total
    }
}
