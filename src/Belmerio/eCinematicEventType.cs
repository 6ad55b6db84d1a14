/*
 * Names cinematic and story event kinds: cutscene and front-end start/stop pairs, judgments,
 * choices, objectives and save beacons.
 */
namespace Belmerio
{
    public enum eCinematicEventType
    {
        /// <summary>
        /// With no explicit values, LoadingCloud is 0 and is the default of an unset
        /// eCinematicEventType.
        /// </summary>
        LoadingCloud,
        IntroRiseOutOfWater01,

        StartCutscene,
        ContinueCutscene,
        StopCutscene,

        StartFrontEnd,
        StopFrontEnd,

        StartMissionComplete,
        StopMissionComplete,

        MobDestroyed,

        JudgmentDeath,
        JudgmentLiberty,
        JudgmentPrison,

        ChoiceNobleSacrifice,
        ChoiceColdBloodedMurder,
        ChoiceUnexpectedBetrayal,

        ObjectiveComplete,
        ObjectiveFailed,
        Reconnaissance,
        PlaceSaveBeacon,
        RespawnAtSaveBeacon,

        AlphaUrchinPreDeath,
        OnIncapacitation,
        ShotgunFire
    }
}
