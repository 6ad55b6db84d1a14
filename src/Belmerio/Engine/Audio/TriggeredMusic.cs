/*
 * Runs game music as two layers. The first is a combat cue that plays from initialization onward
 * and is heard only through its category volume. The second is one current music cue, swapped in
 * response to cinematic, sub-mode and health events. Event handlers only set state: which cue
 * plays, its base volume, the combat volume's rate of change, and a delay before that volume
 * starts falling. Each frame, Update first sets the default category from the combat level, so
 * combat music quiets the other music along a steep curve. It then moves the combat level by its
 * rate, sets the combat category, and in the front end starts ambient music after a pause.
 * Initialize must be called first, since it fetches the categories and the combat cue.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class TriggeredMusic
    {
        /// <summary>
        /// Combat music is started once here with its category muted at 0. From then on it is only
        /// faded through that category's volume; this class never stops the cue.
        /// </summary>
        public void Initialize(AudioEngine audioEngine, SoundBank musicSoundBank)
        {
            _defaultMusicCategory = audioEngine.GetCategory("Music");
            _combatMusicCategory = audioEngine.GetCategory("Combat");
            _musicSoundBank = musicSoundBank;
            _combatMusic = _musicSoundBank.GetCue("Combat");
            _combatMusicCategory.SetVolume(0);
            _combatMusic.Play();

            // Handlers are attached only after the categories, bank and combat cue are set,
            // because the handlers and Update read them.
            CinematicEvents.Handlers += OnCutSceneEvents;
            HealthEvents.Handlers += OnHealthEvents;
            SubModeEvents.Handlers += OnSubModeEvents;
            MenuEvents.Handlers += OnMenuEvents;
        }

        public void Update(float timeElapsed)
        {
            // Uses the combat level left by the previous frame, before this frame's combat step
            // moves it.
            UpdateDefaultMusicVolume();
            UpdateCombatMusicVolume(timeElapsed);
            UpdateAmbientMusic(timeElapsed);
        }

        private void OnSubModeEvents(
            object sender,
            SubModeEventArgs subModeEventArgs)
        {
            switch (subModeEventArgs.Type)
            {
                // Idle music replaces whatever was playing, at full base volume.
                case eSubModeEventType.SwitchToIdle:
                    StopCurrentMusicIfPlaying();
                    PlayMusic(eMusicType.Idle, IDLE_SUBMODE_VOLUME);
                    break;

                // Conversation, mission-complete and death sub-modes leave the current music
                // running.
                case eSubModeEventType.SwitchToConversation:
                    break;

                case eSubModeEventType.SwitchToMissionComplete:
                    break;

                case eSubModeEventType.SwitchToDeath:
                    break;

                default:
                    // Any other sub-mode just stops the current music. In the front end,
                    // UpdateAmbientMusic may then start ambient music after its delay.
                    StopCurrentMusicIfPlaying();
                    break;
            }
        }

        private void OnMenuEvents(
            object sender,
            MenuEventArgs menuEventArgs)
        {
            switch (menuEventArgs.Type)
            {
                case eMenuEventType.CloseRootMenu:
                    // Cuts combat music to silence at once, with no fade, and zeroes its rate, so
                    // it stays silent until an event raises it again.
                    SetCombatMusicToZeroVolume();
                    break;
            }
        }

        private void OnHealthEvents(
            object sender,
            HealthEventArgs healthEventArgs)
        {
            switch (healthEventArgs.Type)
            {
                case eHealthEventType.MacropusUrchinDeath:
                case eHealthEventType.MacropusEchinodDeath:
                case eHealthEventType.MacropusUrchinPain:
                case eHealthEventType.MacropusEchinodPain:
                case eHealthEventType.MacropusAlphaUrchinDeath:
                case eHealthEventType.HumanMalePain:
                case eHealthEventType.MacropusAlphaEchinodDeath:
                    // Any listed pain or death swells combat music and restarts the fade-out
                    // delay, so repeated hits keep pushing the fade-out back.
                    SetCombatMusicToRiseToFullThenToFadeOutSlowly();
                    break;

                case eHealthEventType.HumanMaleDeath:
                    // Combat music drops fast and the current music stops immediately.
                    SetCombatMusicToFadeOutFast();
                    StopCurrentMusicIfPlaying();
                    break;

                case eHealthEventType.MacropusUrchinAggro:
                    break;
            }
        }

        private void OnCutSceneEvents(
            object sender,
            CinematicEventArgs cinematicEventArgs)
        {
            switch (cinematicEventArgs.EventType)
            {
                case eCinematicEventType.StartFrontEnd:
                    StopCurrentMusicIfPlaying();
                    // The front end plays the title cue at full base volume. LoadingCloud plays
                    // the same cue at TITLE_VOLUME, which is 0.7.
                    PlayMusic(eMusicType.TitleScreen, CONVERSATION_SUBMODE_VOLUME);
                    break;

                case eCinematicEventType.LoadingCloud:
                    StopCurrentMusicIfPlaying();
                    PlayMusic(eMusicType.TitleScreen, TITLE_VOLUME);
                    break;

                case eCinematicEventType.StartCutscene:
                    StopCurrentMusicIfPlaying();
                    // The cutscene supplies its own music type. For None nothing new starts,
                    // though PlayMusic still sets the base volume and fades combat music.
                    PlayMusic(cinematicEventArgs.MusicType, CONVERSATION_SUBMODE_VOLUME);
                    break;

                case eCinematicEventType.StartMissionComplete:
                    StopCurrentMusicIfPlaying();
                    PlayMusic(eMusicType.MissionComplete, MISSION_COMPLETE_VOLUME);
                    break;

                case eCinematicEventType.StopFrontEnd:
                case eCinematicEventType.StopCutscene:
                case eCinematicEventType.StopMissionComplete:
                    StopCurrentMusicIfPlaying();
                    break;

                case eCinematicEventType.ObjectiveComplete:
                    // Skips the rest of the fade-out delay. A fade-out already running, fast or
                    // slow, keeps its rate.
                    _timeUntilStartToFadeOutCombatMusic = 0;
                    if (!CombatMusicIsFadingOut())
                        SetCombatMusicToFadeOutSlowly();
                    break;

                case eCinematicEventType.RespawnAtSaveBeacon:
                    SetCombatMusicToFadeOutFast();
                    break;
            }
        }

        /// <summary>
        /// Example: with combat volume 0.35 the silence is 0.65, and 0.65^5 is about 0.116. At base
        /// volume 1 and a MusicVolume setting of 10, the category gets 1 × 0.116 × 10 × 0.1 ≈
        /// 0.116. Combat volume is capped at 0.7, so silence never drops below 0.3, and the default
        /// music keeps at least 0.3^5 ≈ 0.0024 of its level.
        /// </summary>
        private void UpdateDefaultMusicVolume()
        {
            MoreMathHelper.ClampToUnitRange(ref _combatMusicVolume);
            var volumeOfSilence = 1 - _combatMusicVolume;
            var scaledSilence = (float)System.Math.Pow(volumeOfSilence, DEFAULT_MUSIC_POWER_CURVE);
            var defaultMusicVolume =
                _currentMusicVolume
                * scaledSilence
                * Settings.SettingsSingleton.Instance.Gameplay.MusicVolume
                * .1f;

            _defaultMusicCategory.SetVolume(defaultMusicVolume);
        }

        /// <summary>
        /// Worked rates: a fade-in climbs 1 per second and reaches the 0.7 cap in 0.7 s. The slow
        /// fade-out falls 0.05 per second and takes 14 s from 0.7. The fast fade-out falls 2 per
        /// second and takes 0.35 s. After a hit, the volume holds at 0.7 for what remains of the 5
        /// s delay before the slow fall begins.
        /// </summary>
        private void UpdateCombatMusicVolume(float timeElapsed)
        {
            MoreMathHelper.CountDownToZero(
                ref _timeUntilStartToFadeOutCombatMusic,
                timeElapsed);

            // This also runs every frame once the delay is zero. A fade-out speed set here
            // overrides any fade-in, so a rise only lasts while the delay counts down. A fade-out
            // already under way keeps its speed.
            if (_timeUntilStartToFadeOutCombatMusic == 0 && !CombatMusicIsFadingOut())
            {
                _combatMusicVolumeDeltaPerSecond = -1.0f / VOLUME_SLOW_FADE_OUT_TIME;
            }

            _combatMusicVolume +=
                _combatMusicVolumeDeltaPerSecond
                * timeElapsed;

            // A rising volume stops at the 0.7 cap. A falling one rests at 0 while its negative
            // rate stays in place.
            _combatMusicVolume = MathHelper.Clamp(_combatMusicVolume, 0, COMBAT_FULL_VOLUME);

            // Runs after the clamp, so any full volume it sets is used this frame. Any fast fade
            // it sets takes effect from the next step.
            CheckForPauseMenuMusic();

            // The music setting is scaled by 0.1, so a setting of 10 gives a factor of 1. The
            // result is clamped to 0..1 before it reaches the category.
            var combatMusicVolume =
                _combatMusicVolume
                * Settings.SettingsSingleton.Instance.Gameplay.MusicVolume
                * .1f;

            MoreMathHelper.ClampToUnitRange(ref combatMusicVolume);
            _combatMusicCategory.SetVolume(combatMusicVolume);
        }

        private void UpdateAmbientMusic(float timeElapsed)
        {
            // Ambient music starts only in the front end, and only when no current music is
            // playing.
            var ambientMusicShouldBeStopped =
                Context.Current != eContext.FRONT_END ||
                 (_currentMusic != null && _currentMusic.IsPlaying);

            if (ambientMusicShouldBeStopped)
                return;

            // The counter resets only when ambient music starts, so silent time from separate gaps
            // adds up toward the 2 s delay.
            _timeSinceNonCombatMusic += timeElapsed;

            if (_timeSinceNonCombatMusic >= DELAY_BEFORE_PLAYING_AMBIENT_MUSIC)
            {
                _timeSinceNonCombatMusic = 0;

                // Going through PlayMusic also sets a fast combat fade-out.
                PlayMusic(eMusicType.Ambient, AMBIENT_VOLUME);
            }
        }

        /// <summary>
        /// While the music volume is being adjusted in the pause menu, combat music is held at full
        /// volume with a zero rate. Otherwise, being in the pause menu fades it out fast.
        /// </summary>
        private void CheckForPauseMenuMusic()
        {
            var gameplaySettings = Settings.SettingsSingleton.Instance.Gameplay;

            if (gameplaySettings.IsInPauseMenu)
            {
                if (gameplaySettings.MusicVolumeIsBeingAdjusted)
                {
                    _combatMusicVolume = COMBAT_FULL_VOLUME;
                    _combatMusicVolumeDeltaPerSecond = 0;
                }
                else
                {
                    SetCombatMusicToFadeOutFast();
                }
            }
        }

        /// <summary>
        /// Stops at once. Cues that have already finished, or were never set, are left alone.
        /// </summary>
        private void StopCurrentMusicIfPlaying()
        {
            if (_currentMusic != null && _currentMusic.IsPlaying)
                _currentMusic.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// The base volume and the fast combat fade-out are set before the switch, so they apply
        /// even for None and CombatMusic, which return without starting a cue. SoundBank.GetCue
        /// returns a new cue on each call, so every play fetches a fresh one.
        /// </summary>
        private void PlayMusic(eMusicType musicType, float volume)
        {
            _currentMusicVolume = volume;

            SetCombatMusicToFadeOutFast();

            switch (musicType)
            {
                    case eMusicType.None:
                    return;

                    case eMusicType.Ambient:
                    _currentMusic = _musicSoundBank.GetCue("Ambient");
                    break;

                    case eMusicType.CombatMusic:
                    return;

                    case eMusicType.Conversation:
                    _currentMusic = _musicSoundBank.GetCue("Conversation");
                    break;

                    case eMusicType.Heroic:
                    _currentMusic = _musicSoundBank.GetCue("Heroic");
                    break;

                    case eMusicType.Idle:
                    _currentMusic = _musicSoundBank.GetCue("Idle");
                    SetCombatMusicToFadeOutFast();
                    break;

                    case eMusicType.TitleScreen:
                    _currentMusic = _musicSoundBank.GetCue("FrontEnd");
                    break;

                    case eMusicType.MissionComplete:
                    _currentMusic = _musicSoundBank.GetCue("MissionComplete");
                    break;
            }

            _currentMusic.Play();
        }

        private float SetCombatMusicToFadeOutSlowly()
        {
            return _combatMusicVolumeDeltaPerSecond = -1.0f / VOLUME_SLOW_FADE_OUT_TIME;
        }

        /// <summary>
        /// A zero rate counts as not fading, as left by SetCombatMusicToZeroVolume or the
        /// pause-menu hold. Update switches such a rate to the slow fade once the delay is zero.
        /// </summary>
        private bool CombatMusicIsFadingOut()
        {
            return _combatMusicVolumeDeltaPerSecond < 0;
        }

        /// <summary>
        /// Takes 0.5 s per full unit of volume, 0.35 s from the 0.7 cap. Any pending fade-out delay
        /// is cleared as well.
        /// </summary>
        private void SetCombatMusicToFadeOutFast()
        {
            _timeUntilStartToFadeOutCombatMusic = 0;

            _combatMusicVolumeDeltaPerSecond = -1.0f / VOLUME_FAST_FADE_OUT_TIME;
        }

        private void SetCombatMusicToZeroVolume()
        {
            _combatMusicVolume = 0;
            _combatMusicVolumeDeltaPerSecond = 0;
        }

        /// <summary>
        /// The rising rate lasts only while the delay is above zero. Update switches to the slow
        /// fade-out as soon as the delay reaches zero, whether or not the volume has reached full.
        /// </summary>
        private void SetCombatMusicToRiseToFullThenToFadeOutSlowly()
        {
            _combatMusicVolumeDeltaPerSecond = 1.0f / VOLUME_FAST_FADE_IN_TIME;

            _timeUntilStartToFadeOutCombatMusic = DELAY_BEFORE_FADING_OUT_COMBAT_MUSIC;
        }

        /// <summary>
        /// The idea is to wait until the enemies have really stopped firing before making the combat
        /// music fade away.
        /// </summary>
        float DELAY_BEFORE_FADING_OUT_COMBAT_MUSIC = 5.0f;

        /// <summary>
        /// Seconds of front-end silence, summed across gaps, before ambient music starts.
        /// </summary>
        float DELAY_BEFORE_PLAYING_AMBIENT_MUSIC = 2.0f;

        /// <summary>
        /// The non-combat music gets quite loud before the combat music has faded out completely.
        /// To dull the non-combat music slightly before letting it play at its full volume, it's 
        /// power-curved.
        /// </summary>
        float DEFAULT_MUSIC_POWER_CURVE = 5.0f;

        /// <summary>
        /// Base volumes for the current music. They scale the default category, not the combat one.
        /// </summary>
        private const float TITLE_VOLUME = 0.7f;
        private const float AMBIENT_VOLUME = 0.75f;
        private const float CONVERSATION_SUBMODE_VOLUME = 1f;
        /// <summary>
        /// Upper limit of the combat level, before the settings scale is applied.
        /// </summary>
        private const float COMBAT_FULL_VOLUME = 0.7f;
        private const float IDLE_SUBMODE_VOLUME = 1f;
        private const float LOADING_CLOUD_VOLUME = 1f;
        private const float MISSION_COMPLETE_VOLUME = .9f;

        private SoundBank _musicSoundBank;

        /// <summary>
        /// Category of the current, non-combat music. Its volume is set every frame from
        /// _currentMusicVolume and the combat level.
        /// </summary>
        private AudioCategory _defaultMusicCategory;
        private Cue _currentMusic;
        private float _currentMusicVolume;

        private AudioCategory _combatMusicCategory;
        private Cue _combatMusic;
        /// <summary>
        /// Combat level, kept within 0..0.7 by each Update.
        /// </summary>
        private float _combatMusicVolume;
        /// <summary>
        /// Per-second change of _combatMusicVolume. Its sign is what CombatMusicIsFadingOut tests.
        /// </summary>
        private float _combatMusicVolumeDeltaPerSecond;
        /// <summary>
        /// Seconds left before a rising or held combat volume turns into the slow fade-out.
        /// </summary>
        private float _timeUntilStartToFadeOutCombatMusic;

        private float _timeSinceNonCombatMusic;

        /// <summary>
        /// Seconds to move the volume by a full unit, so the rates are the reciprocals: 0.05, 2 and
        /// 1 per second.
        /// </summary>
        private static float VOLUME_SLOW_FADE_OUT_TIME = 20f;
        private static float VOLUME_FAST_FADE_OUT_TIME = 0.5f;
        private static float VOLUME_FAST_FADE_IN_TIME = 1.0f;
    }
}
