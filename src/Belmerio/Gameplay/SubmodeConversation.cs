/*
 * Runs a conversation as a gameplay submode: it plays a cutscene loaded by file name, places the
 * active officer beside the partner and applies the dialogue's effects when stopped. The expected
 * order is Initialize, optionally setting Participant, Load, Start, then Update and drawing each
 * frame, then Stop. Start and Stop post StartCutscene and StopCutscene through CinematicEvents.
 * Stop also sets the spoken-with flags that ObjectiveManager uses to drive the ending.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Gameplay;

namespace Belmerio.Gameplay
{
#region  Submode - Conversation
public class SubmodeConversation : ISubmodeInterface, IBehaviourInterface, IDrawSpritesInterface
{
    /// <summary>
    /// In degrees: the officer is placed at the participant's yaw minus 20° and faces the
    /// participant's yaw plus 150°.
    /// </summary>
    private static float OFFICER_POSITIONAL_ROTATION_ANGLE = -20.0f;
    private static float OFFICER_RELATIVE_ORIENTATION_ANGLE = 150.0f;

    private readonly Vector3 OFFICER_POSITION_OFFSET = new Vector3(0.0f, 0.0f, 1.0f);   // Vector relative to conversation participant.
    private Game _game = null;
    private CutScene _cutscene = null;
    private IBaseEntityInterface _participant = null;
    private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();

    /// <summary>
    /// Write-only and rejects null, so _participant is null only if never set; Start and Stop then
    /// skip every participant step.
    /// </summary>
    public IBaseEntityInterface Participant
    {
        set
        {
            if(value == null)
                throw new InvalidOperationException("The '_participant' entity is null!");
            _participant = value;
        }
    }

    public void Initialize(Game game)
    {
        _game = game;
    }

    public void Update(float timeElapsed)
    {
        // Requires Load to have run first, because _cutscene is null until then.
        _cutscene.Update(_game, timeElapsed);
    }

    // IDrawSpritesInterface implementation
    public void DrawSprites(SpriteBatch spriteBatch)
    {
        _cutscene.DrawSprites(spriteBatch);
    }

    public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
    {
        _cutscene.DrawGUI(guiLightManager);
    }

    public void Load(string filename)
    {
        // Loads from the chapter-one cut-scene folder under the given name. PopulateAndInitialize
        // runs only when the cutscene reports it has not been initialized, so an instance that was
        // already set up is used as it is.
        _cutscene = GlobalAccess.TheStewContentManager.Load<CutScene>("Metadata\\Chapter01\\CutScenes\\" + filename);
        if(!_cutscene.HasBeenInitialized)
            _cutscene.PopulateAndInitialize(_game, filename);
    }

    public void Start()
    {
        // Rewinds so a reused cutscene plays from the beginning. The start event carries the
        // officer's position and the cutscene's music type.
        _cutscene.GoToStart();
        _cinematicEventArgs.Setup(eCinematicEventType.StartCutscene, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position, _cutscene.MusicType);
        CinematicEvents.Post(this, _cinematicEventArgs);

        RegisterForDisplayBoxEvents();
        PositionAndOrientCurrentOfficer();
        if(_participant != null)
        {
            // The cast requires the participant to be a Citizen; any other entity type throws
            // InvalidCastException, here and in Stop.
            Citizen citizen = (Citizen) _participant;
            citizen.SwitchToAnimation(eCitizenAnimation.CONVERSING);
        }
    }

    public void Stop()
    {
        UnregisterForDisplayBoxEvents();
        // Drop type stays None when there is no participant or no dialogue component. The
        // officer's position is read before any participant handling.
        eDropType dropType = eDropType.None;
        Vector3 officerPosition = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position;
        if(_participant != null)
        {
            if(_participant.HasEntityComponent(typeof(EC_Dialogue)))
            {
                EC_Dialogue ec_dialogue = (EC_Dialogue) _participant.GetEntityComponent(typeof(EC_Dialogue));
                dropType = ec_dialogue.DropType;
                CheckForPlacingParticipantsBelowWorld(ec_dialogue);
                // CheckForReconnaisance reads ConversationComplete before the next line sets it,
                // so reconnaissance is granted only on the first completed conversation.
                CheckForReconnaisance(ec_dialogue);
                ec_dialogue.ConversationComplete = true;
            }
            // Checked for any participant, even one without a dialogue component.
            CheckForHavingSpokenToMuratov();
            CheckForHavingSpokenToTarkowski();
        }
        _cinematicEventArgs.Setup(eCinematicEventType.StopCutscene, officerPosition, dropType);
        CinematicEvents.Post(this, _cinematicEventArgs);
        if(_participant != null)
        {
            Citizen citizen = (Citizen) _participant;
            citizen.SwitchToAnimation(eCitizenAnimation.NOT_CONVERSING);
        }
    }
#region  Private
    private void RegisterForDisplayBoxEvents()
    {
        _cutscene.RegisterForDisplayBoxEvents();
    }

    private void UnregisterForDisplayBoxEvents()
    {
        _cutscene.UnregisterForDisplayBoxEvents();
    }

    private void PositionAndOrientCurrentOfficer()
    {
        OrientCurrentOfficer(GlobalAccess.TheEntityManager);
        PositionCurrentOfficer(GlobalAccess.TheEntityManager);
    }

    private void PositionCurrentOfficer(IEntityManagerInterface entityManager)
    {
        if(_participant != null)
        {
            // Example: with participant yaw 0, the rotation is -20° about Y, which turns the
            // (0,0,1) offset into about (-0.34, 0, 0.94). The officer lands one unit from the
            // participant.
            Matrix rotation = Matrix.CreateRotationY(  _participant.PitchYawRoll.Y +
                                                        MathHelper.ToRadians(OFFICER_POSITIONAL_ROTATION_ANGLE));
            Vector3 offset = Vector3.Transform(OFFICER_POSITION_OFFSET, rotation);
            entityManager.DeployedTeam.CurrentOfficer.BeamDownFromAbove(_participant.Position + offset);
        }
    }

    private void OrientCurrentOfficer(IEntityManagerInterface entityManager)
    {
        if(_participant != null)
        {
            // Sets an absolute yaw, the participant's yaw plus 150°;
            // PositionAndOrientCurrentOfficer applies it before positioning.
            entityManager.DeployedTeam.CurrentOfficer.Yaw = _participant.PitchYawRoll.Y +
                                                                        MathHelper.ToRadians(OFFICER_RELATIVE_ORIENTATION_ANGLE);
        }
    }

    private void CheckForHavingSpokenToMuratov()
    {
        if(!GlobalAccess.TheObjectiveManager.HaveSpokenWithMuratov)
        {
            int muratovID = GC_EntityManager.SGT_MURATOV.GetID();
            int participantID = _participant.Name.GetID();
            // Matched by name ID. The first match sets the flag and logs two suggestions, and
            // later talks skip them until the flag is reset.
            if(muratovID == participantID)
            {
                GlobalAccess.TheObjectiveManager.HaveSpokenWithMuratov = true;
                GlobalAccess.TheEventLogger.LogSuggestion(LocalizationHelper.GetStringBuilder(eTextTag.SuggestionCombatTheInfestation));
                GlobalAccess.TheEventLogger.LogSuggestion(LocalizationHelper.GetStringBuilder(eTextTag.SuggestionJudgeTheDeserters));
            }
        }
    }

    private void CheckForHavingSpokenToTarkowski()
    {
        if(!GlobalAccess.TheObjectiveManager.HaveSpokenWithTarkowski)
        {
            int tarkowskiID = GC_EntityManager.PILOT_TARKOWSKI.GetID();
            int participantID = _participant.Name.GetID();
            if(tarkowskiID == participantID)
            {
                // Lets ObjectiveManager.Update start its countdown to the mission-complete submode
                // once all mobs are gone.
                GlobalAccess.TheObjectiveManager.HaveSpokenWithTarkowski = true;
            }
        }
    }

    private void CheckForPlacingParticipantsBelowWorld(EC_Dialogue ec_dialogue)
    {
        // The cast requires a CharacterEntity. Participants that do not remain above ground are
        // sent below the world after the talk.
        CharacterEntity charEntity = (CharacterEntity) _participant;
        if(!charEntity.RemainsAboveGround())
        {
            charEntity.PlaceBelowWorld();
        }
    }

    private void CheckForReconnaisance(EC_Dialogue ec_dialogue)
    {
        if(    (!ec_dialogue.ConversationComplete)
            && (ShouldGiveReconnaisance() == true))
        {
            _cinematicEventArgs.Setup(eCinematicEventType.Reconnaissance);
            CinematicEvents.Post(this, _cinematicEventArgs);
            GlobalAccess.TheEventLogger.LogReconnaissance(LocalizationHelper.GetStringBuilder(eTextTag.EventReconnaissance));
        }
    }

    private bool ShouldGiveReconnaisance()
    {
        // True only when the participant's name ID matches Muratov or Rostov.
        int muratovID = GC_EntityManager.SGT_MURATOV.GetID();
        int rostovID = GC_EntityManager.ROSTOV.GetID();
        int participantID = _participant.Name.GetID();
        if(   (participantID == muratovID)
           || (participantID == rostovID))
        {
            return true;
        }
        return false;
    }
#endregion
}
#endregion
}
