/*
 * Tracks mission progress by counting, for each objective, how many mobs exist and how many are
 * still alive. It turns mob deaths reported through CinematicEvents into event-log messages,
 * minimap targets and objective-complete events. Initialize must run first, then OnPlayerRestart
 * or OnPlayerRespawn rebuilds the counts from the entity manager. MobIndex points at the mob whose
 * objective is current. Once no mob remains, Update drives the ending: a timed teleport next to
 * Tarkowski, then, after the conversation submode records the talk with him, a timed switch to the
 * mission-complete submode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
using Belmerio.GUI.HUD;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
namespace Belmerio.Gameplay
{
#region  ObjectiveManager
public class ObjectiveManager : IObjectiveManagerInterface
{
    /// <summary>
    /// Index into the entity manager's Mobs list. During play it only moves forward, in
    /// UpdateMobIndex; on respawn it is restored from save data. The current objective is that
    /// mob's RelatedObjective.
    /// </summary>
    public int MobIndex { get; private set; }
    public bool HaveSpokenWithMuratov { get; set; }
    /// <summary>
    /// Set by the conversation submode after talking to Tarkowski; Update waits for it before
    /// counting down to the mission-complete screen.
    /// </summary>
    public bool HaveSpokenWithTarkowski { get; set; }
    /// <summary>
    /// Latches the teleport in Update so it fires once; ResetNpcRelatedData clears it again.
    /// </summary>
    public bool HaveTeleportedPlayerToTarkowski { get; set; }

    public void Initialize()
    {
        // Initialize is meant to run once: the Add calls below throw ArgumentException if the keys
        // already exist.
        CinematicEvents.Handlers += OnCinematicEvents;
        // One slot per objective, keyed by RelatedObjective cast to int.
        for(int i = 0; i < (int)eObjective.TOTAL; i++)
        {
            // Only the remaining-count map gets keys here; the total map gets its keys from the
            // indexer writes in ResetMobsCounts. Until a recount runs, every slot is zero and
            // MissionIsComplete reports true.
            _remainingMobsPerObjective.Add(i, 0);
        }
        _timeUntilSwitchToMissionCompleteSubmode = TIME_UNTIL_DISPLAY_MISSION_COMPLETE_SCREEN;
        _timeUntilTeleportToTarkowski = TIME_UNTIL_WARP_TO_TARKOWSKI;
        // Cached once and used as the key into TalkativeEntities whenever Tarkowski is hidden,
        // revealed or tracked on the minimap.
        _tarkowskiID = GC_EntityManager.PILOT_TARKOWSKI.GetID();
    }

    /// <summary>
    /// Fresh start: tracking begins again from the first mob, and Tarkowski stays hidden until the
    /// end sequence reveals him.
    /// </summary>
    public void OnPlayerRestart()
    {
        MobIndex = 0;
        // Counts must be rebuilt before the minimap update, because that update asks
        // MissionIsComplete whether to target Tarkowski or the current mob.
        CountMobsPerObjective();
        ResetNpcRelatedData();
        UpdateMinimapObjectivePosition();
        PlacePilotTarkowskiUnderground();
    }

    /// <summary>
    /// Resumes from the saved index and, unlike a restart, logs the current objective again. NPC
    /// flags and timers are still reset, so the end sequence replays if every mob was already dead.
    /// </summary>
    public void OnPlayerRespawn()
    {
        MobIndex = GlobalAccess.TheGameSaveData.MobIndex;
        CountMobsPerObjective();
        CheckForLoggingNewObjective();
        ResetNpcRelatedData();
        UpdateMinimapObjectivePosition();
        PlacePilotTarkowskiUnderground();
    }

    /// <summary>
    /// Does nothing while any objective still has a live mob. Each 6-second timer counts down only
    /// while its branch is active: the teleport timer until it fires, the submode timer only after
    /// the talk with Tarkowski.
    /// </summary>
    public void Update(float timeElapsed)
    {
        if(MissionIsComplete())
        {
            UpdateMinimapObjectivePosition();
            if(HaveSpokenWithTarkowski)
            {
                MoreMathHelper.CountDownToZero(ref _timeUntilSwitchToMissionCompleteSubmode, timeElapsed);
                // Re-evaluated every frame, so a due switch waits while a menu is open, and the
                // CurrentSubmode test stops it from being requested again once active.
                bool displayFinalScreen =   (GameplayContext.CurrentSubmode != eSubmode.MissionComplete)    &&
                                            (_timeUntilSwitchToMissionCompleteSubmode <= 0.0f)               &&
                                            (!SettingsSingleton.Instance.Gameplay.IsInMenu);
                if(displayFinalScreen)
                    GameplayContext.SwitchToSubmode(eSubmode.MissionComplete);
            }
            else if(!HaveTeleportedPlayerToTarkowski)
            {
                MoreMathHelper.CountDownToZero(ref _timeUntilTeleportToTarkowski, timeElapsed);
                if(_timeUntilTeleportToTarkowski <= 0.0f)
                {
                    // Set first so this block runs only once, even though Update reaches this
                    // branch every frame.
                    HaveTeleportedPlayerToTarkowski = true;
                    GlobalAccess.TheInputManager.FlushAll();
                    RevealTarkowski();
                    TeleportOfficerToTarkowski();
                    GlobalAccess.TheEventLogger.LogNewObjective(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveFinal));
                    GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();
                }
            }
        }
    }

    /// <summary>
    /// True when the remaining counts summed over all objectives are zero or less. This includes
    /// the state before any recount, when all slots are zero.
    /// </summary>
    public bool MissionIsComplete()
    {
        int totalRemainingMobCount = 0;
        foreach(int count in _remainingMobsPerObjective.Values)
            totalRemainingMobCount += count;
        if(totalRemainingMobCount <= 0)
            return true;
        return false;
    }

    public StringBuilder ComputeCurrentObjectiveText()
    {
        // Recounts from the live entity list on each call, so the text reflects deaths that no
        // event has reported yet.
        CountMobsPerObjective();

        // UpdateMobIndex clamps MobIndex to the last index, so this lookup stays in range after
        // every mob is dead, as long as Mobs is not empty.
        eObjective currentObjective = GlobalAccess.TheEntityManager.Mobs[MobIndex].RelatedObjective;
        // The returned builder is this shared field, cleared and refilled on every call; callers
        // must copy it if they need the text after the next call.
        _currentObjectiveText.Length = 0;

        if(MissionIsComplete())
        {
            _currentObjectiveText.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveFinal));
        }
        else
        {
            AppendObjectiveTextWithPercentage(_currentObjectiveText, currentObjective);
        }

        return _currentObjectiveText;
    }

#region  Private
    /// <summary>
    /// Fixed spot where the officer is beamed for the final objective. The camera yaw below (270°)
    /// and the officer yaw (90°) are half a turn apart.
    /// </summary>
    private readonly Vector3 FINAL_OBJECTIVE_POSITION   = new Vector3(510.0f, 5.0f, 389.0f);
    private readonly float FINAL_OBJECTIVE_CAMERA_YAW   = MathHelper.ToRadians(270.0f);
    private readonly float FINAL_OBJECTIVE_OFFICER_YAW  = MathHelper.ToRadians(90.0f);
    private readonly StringBuilder _lastMobEventText = new StringBuilder(128);
    private readonly StringBuilder _currentObjectiveText = new StringBuilder(128);
    private readonly StringBuilder _newObjectiveText = new StringBuilder(128);
    /// <summary>
    /// Both maps are keyed by objective cast to int, from 0 up to TOTAL-1. Totals include dead
    /// mobs; remaining counts include only live ones.
    /// </summary>
    private readonly Dictionary<int, int> _totalMobsPerObjective = new Dictionary<int, int>((int)eObjective.TOTAL);
    private readonly Dictionary<int, int> _remainingMobsPerObjective = new Dictionary<int, int>((int)eObjective.TOTAL);
    /// <summary>
    /// One args instance is reused for every post. Setup overwrites it, so only its latest values
    /// exist.
    /// </summary>
    private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();
    private const float TIME_UNTIL_DISPLAY_MISSION_COMPLETE_SCREEN = 6.0f;
    private const float TIME_UNTIL_WARP_TO_TARKOWSKI = 6.0f;
    private float _timeUntilSwitchToMissionCompleteSubmode;
    private float _timeUntilTeleportToTarkowski;
    private int _tarkowskiID;

    private void ResetNpcRelatedData()
    {
        HaveSpokenWithMuratov = false;
        HaveSpokenWithTarkowski = false;
        _timeUntilSwitchToMissionCompleteSubmode = TIME_UNTIL_DISPLAY_MISSION_COMPLETE_SCREEN;
        _timeUntilTeleportToTarkowski = TIME_UNTIL_WARP_TO_TARKOWSKI;
        HaveTeleportedPlayerToTarkowski = false;
    }

    /// <summary>
    /// Handles only MobDestroyed, which also keeps the ObjectiveComplete events this class posts
    /// from re-entering here. The index advances before the minimap update so the marker moves to
    /// the next live mob. LogMobDestroyed must decrement the count before CheckForObjectiveComplete
    /// reads it.
    /// </summary>
    private void OnCinematicEvents(object sender, CinematicEventArgs cinematicEventArgs)
    {
        if(cinematicEventArgs.EventType == eCinematicEventType.MobDestroyed)
        {
            UpdateMobIndex();
            UpdateMinimapObjectivePosition();
            // Exact type match: a sender whose runtime type derives from Mob is not logged.
            if(sender.GetType() == typeof(Mob))
            {
                Mob mob = (Mob) sender;
                LogMobDestroyed(mob);
                CheckForObjectiveComplete(mob);
            }
        }
    }

    /// <summary>
    /// Walks forward to the first live mob at or after the current index. If none is left, it stops
    /// on the last index instead of running past the list. Example: with 5 mobs, indices 3 and 4
    /// dead and a start at 3, it tries 4, then 5, and settles on 4.
    /// </summary>
    private void UpdateMobIndex()
    {
        int maxIndex = GlobalAccess.TheEntityManager.TotalMobs - 1;
        while(!GlobalAccess.TheEntityManager.Mobs[MobIndex].IsAlive())
        {
            MobIndex += 1;
            if(MobIndex > maxIndex)
            {
                MobIndex = maxIndex;
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds both maps from scratch: it zeroes them, adds every mob to its objective's total,
    /// and adds live mobs to the remaining count. Example: three mobs for one objective with one
    /// dead gives total 3, remaining 2.
    /// </summary>
    private void CountMobsPerObjective()
    {
        ResetMobsCounts();

        foreach(IMobInterface mob in GlobalAccess.TheEntityManager.Mobs)
        {
            _totalMobsPerObjective[(int) mob.RelatedObjective]++;
            if(mob.IsAlive())
                _remainingMobsPerObjective[(int) mob.RelatedObjective]++;
        }
    }

    private void ResetMobsCounts()
    {
        for(int i = 0; i < (int)eObjective.TOTAL; i++)
        {
            _totalMobsPerObjective[i] = 0;
            _remainingMobsPerObjective[i] = 0;
        }
    }

    /// <summary>
    /// Once the mission is complete, the marker follows Tarkowski's current position; otherwise it
    /// shows the rally position of the mob at MobIndex. Both are projected with
    /// GetGroundPlanePosition.
    /// </summary>
    private void UpdateMinimapObjectivePosition()
    {
        if(MissionIsComplete())
        {
            IBaseEntityInterface pilotTarkowski = GlobalAccess.TheEntityManager.TalkativeEntities[_tarkowskiID];
            Minimap.ObjectivePosition = MoreMathHelper.GetGroundPlanePosition(pilotTarkowski.Position);
        }
        else
        {
            Minimap.ObjectivePosition = MoreMathHelper.GetGroundPlanePosition(GlobalAccess.TheEntityManager.Mobs[MobIndex].GetRallyPosition());
        }
    }

    /// <summary>
    /// Keeps Tarkowski hidden below the world until RevealTarkowski brings him back.
    /// </summary>
    private void PlacePilotTarkowskiUnderground()
    {
        IBaseEntityInterface pilotTarkowski = GlobalAccess.TheEntityManager.TalkativeEntities[_tarkowskiID];
        pilotTarkowski.PlaceBelowWorld();
    }

    /// <summary>
    /// Decrements the destroyed mob's objective count, floored at zero. At zero it logs a success
    /// line with the completion text, then announces the next objective, which relies on
    /// OnCinematicEvents having advanced MobIndex already. Otherwise it logs progress with a
    /// percentage.
    /// </summary>
    private void LogMobDestroyed(IMobInterface mob)
    {
        int objectiveIndex = (int) mob.RelatedObjective;
        _remainingMobsPerObjective[objectiveIndex] = Math.Max( _remainingMobsPerObjective[objectiveIndex] - 1, 0);

        _lastMobEventText.Length = 0;
        if(_remainingMobsPerObjective[objectiveIndex] <= 0)
        {
            _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveSuccess));
            AppendCompletedText(mob.RelatedObjective);
            GlobalAccess.TheEventLogger.LogObjectiveComplete(_lastMobEventText);
            CheckForLoggingNewObjective();
        }
        else
        {
            AppendObjectiveTextWithPercentage(_lastMobEventText, mob.RelatedObjective);
            GlobalAccess.TheEventLogger.LogMajorEvent(_lastMobEventText);
        }
    }

    private void RevealTarkowski()
    {
        // The cast requires the talkative entity with this ID to be a CharacterEntity; it is
        // beamed back to its starting position.
        CharacterEntity pilotTarkowski = (CharacterEntity) GlobalAccess.TheEntityManager.TalkativeEntities[_tarkowskiID];
        pilotTarkowski.BeamDownFromAbove(pilotTarkowski.StartingPosition);
    }

    private void CheckForLoggingNewObjective()
    {
        // Skipped once everything is complete, because Update logs the final objective text
        // instead.
        if(!MissionIsComplete())
        {
            eObjective objective = GlobalAccess.TheEntityManager.Mobs[MobIndex].RelatedObjective;

            _newObjectiveText.Length = 0;
            AppendObjectiveText(objective, _newObjectiveText);
            GlobalAccess.TheEventLogger.LogNewObjective(_newObjectiveText);
        }
    }

    /// <summary>
    /// Writes the objective name, a colon and the truncated share of its mobs destroyed. For
    /// example, 4 total with 3 remaining gives (1 - 0.75) * 100 = 25, and 3 total with 1 remaining
    /// gives 66, not 67. CountMobsPerObjective must have filled the totals first.
    /// </summary>
    private void AppendObjectiveTextWithPercentage(StringBuilder text, eObjective objective)
    {
        AppendObjectiveText(objective, text);
        text.Append(":  ");
        int percentCompleted = (int) ((1.0f - ((float)_remainingMobsPerObjective[(int) objective] / (float)_totalMobsPerObjective[(int) objective])) * 100);
        text.AppendNumber(percentCompleted);
        text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectivePercentComplete));
    }

    /// <summary>
    /// Objective values not listed, TOTAL included, append nothing.
    /// </summary>
    private static void AppendObjectiveText(eObjective objective, StringBuilder text)
    {
        switch (objective)
        {
            case eObjective.ProtectMuratov:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveProtectMuratov));
                break;
            case eObjective.LiberateProcessingDepot:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveLiberateProcessingDepot));
                break;
            case eObjective.EstablishPerimeter:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveEstablishPerimeter));
                break;
            case eObjective.SecurePipeline:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveSecurePipeline));
                break;
            case eObjective.TraverseMarshland:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveTraverseMarshland));
                break;
            case eObjective.ProtectSatelliteMasts:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveProtectSatelliteMasts));
                break;
            case eObjective.CheckSilos:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveCheckSilos));
                break;
            case eObjective.ProtectDam:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveProtectDam));
                break;
            case eObjective.PurgeHydroponicRelay:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectivePurgeHydroponicRelay));
                break;
            case eObjective.OpenRoadways:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveOpenRoadways));
                break;
            case eObjective.DestroyHive:
                text.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveDestroyHive));
                break;
        }                                    
    }

    /// <summary>
    /// Same mapping as AppendObjectiveText, but appends completion text and always writes into
    /// _lastMobEventText.
    /// </summary>
    private void AppendCompletedText(eObjective objective)
    {
        switch (objective)
        {
            case eObjective.ProtectMuratov:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedProtectMuratov));
                break;
            case eObjective.LiberateProcessingDepot:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedLiberateProcessingDepot));
                break;
            case eObjective.EstablishPerimeter:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedEstablishPerimeter));
                break;
            case eObjective.SecurePipeline:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedSecurePipeline));
                break;
            case eObjective.TraverseMarshland:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedTraverseMarshland));
                break;
            case eObjective.ProtectSatelliteMasts:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedProtectSatelliteMasts));
                break;
            case eObjective.CheckSilos:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedCheckSilos));
                break;
            case eObjective.ProtectDam:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedProtectDam));
                break;
            case eObjective.PurgeHydroponicRelay:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedPurgeHydroponicRelay));
                break;
            case eObjective.OpenRoadways:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedOpenRoadways));
                break;
            case eObjective.DestroyHive:
                _lastMobEventText.Append(LocalizationHelper.GetStringBuilder(eTextTag.CompletedDestroyHive));
                break;
        }                                    
    }

    /// <summary>
    /// Posts ObjectiveComplete at the mob's rally position once its objective's count is zero;
    /// LogMobDestroyed has already decremented it for this mob.
    /// </summary>
    private void CheckForObjectiveComplete(IMobInterface mob)
    {
        int remainingMobs = _remainingMobsPerObjective[(int) mob.RelatedObjective];
        if(remainingMobs <= 0)
        {
            _cinematicEventArgs.Setup(eCinematicEventType.ObjectiveComplete, mob.RallyPosition);
            CinematicEvents.Post(this, _cinematicEventArgs);
        }
    }

    private void TeleportOfficerToTarkowski()
    {
        // Moves the active officer of the deployed team. Camera yaw is written to both the camera
        // data and the officer, and the camera's position offset is reset to zero.
        IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
        officer.BeamDownFromAbove(FINAL_OBJECTIVE_POSITION);
        CameraData cameraData = GlobalAccess.TheCamera.GetData();
        cameraData.Yaw = FINAL_OBJECTIVE_CAMERA_YAW;
        officer.CameraYaw = FINAL_OBJECTIVE_CAMERA_YAW;
        officer.Yaw = FINAL_OBJECTIVE_OFFICER_YAW;
        cameraData.PositionOffset = Vector3.Zero;
    }
#endregion  // Private
}
#endregion  // ObjectiveManager
}
