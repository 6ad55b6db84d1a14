/*
 * Loads the XACT audio engine with seven wave bank and sound bank pairs, then hands the banks to a
 * set of sound objects that play cues when game events arrive. Initialize must run before the
 * first Update. It subscribes the event-driven sound objects to their static event sources,
 * creates the engine and every bank, and gives each sound object the banks it draws on. Each
 * frame, Update advances music volumes, then timed sounds, then lets the engine process the frame.
 * AddSound is the shared helper the sound objects use to map an enum event value to a cue player
 * in their own tables.
 */
using System;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    /// <summary>
    /// As a GameComponent, the game calls Initialize once and Update every frame after the
    /// component is added to its components.
    /// </summary>
    public class GC_AudioManager : GameComponent
    {
        /// <summary>
        /// While false, ambient and environment sounds are not updated at all, but music and weapon
        /// sounds still are. It starts false, so ambience stays idle until something sets it.
        /// </summary>
        public bool PlayEnvironmentalSounds;

        /// <summary>
        /// Shared by every bank and by TriggeredMusic. It must exist before CreateBanks runs.
        /// </summary>
        private AudioEngine _audioEngine;
        /// <summary>
        /// Sound banks hold the named cues. In Initialize, each bank goes to the sound objects that
        /// play from it.
        /// </summary>
        private SoundBank AmbienceSoundBank;
        private SoundBank CreaturesSoundBank;
        private SoundBank GuiSoundBank;
        private SoundBank InteractionSoundBank;
        private SoundBank KineticEnergySoundBank;
        private SoundBank MusicSoundBank;
        private SoundBank WeaponSoundBank;

        /// <summary>
        /// Wave banks hold the sample data that the matching sound bank's cues refer to. Each is
        /// loaded just before its sound bank.
        /// </summary>
        private WaveBank _ambienceWaveBank;
        private WaveBank _creaturesWaveBank;
        private WaveBank _guiWaveBank;
        private WaveBank _interactionWaveBank;
        private WaveBank _kineticEnergyWaveBank;
        private WaveBank _musicWaveBank;
        private WaveBank _weaponsWaveBank;

        /// <summary>
        /// Created in the constructor, but usable only after Initialize hands them their banks.
        /// </summary>
        private readonly AmbientSounds _ambientSounds;
        private readonly EnvironmentSounds _environmentSounds;
        private readonly CinematicSounds _cinematicSounds;
        private readonly DisplayBoxSounds _displayBoxSounds;
        private readonly GUI_Sounds _guiSounds;
        private readonly HealthSounds _healthSounds;
        private readonly InteractSounds _interactSounds;
        private readonly KineticEnergySounds _kineticEnergySounds;
        private readonly MenuSounds _menuSounds;
        private readonly TractorBeamSounds _tractorBeamSounds;
        private readonly WeaponSounds _weaponSounds;

        /// <summary>
        /// Drives the music cues and the combat-music volume. It subscribes to its own events
        /// inside its Initialize.
        /// </summary>
        private readonly TriggeredMusic _triggeredMusic = new TriggeredMusic();

        public GC_AudioManager(Game game)
            : base(game)
        {
            _ambientSounds = new AmbientSounds();
            _environmentSounds = new EnvironmentSounds();
            _cinematicSounds = new CinematicSounds();
            _displayBoxSounds = new DisplayBoxSounds();
            _guiSounds = new GUI_Sounds();
            _healthSounds = new HealthSounds();
            _interactSounds = new InteractSounds();
            _kineticEnergySounds = new KineticEnergySounds();
            _menuSounds = new MenuSounds();
            _tractorBeamSounds = new TractorBeamSounds();
            _weaponSounds = new WeaponSounds();
        }

        /// <summary>
        /// Order matters here. The engine is created before the banks that need it, and every bank
        /// exists before any sound object receives one.
        /// </summary>
        public override void Initialize()
        {
            AddEventHandlers();

            // The ProfileMarker is disposed at the end of the using block, so the profiled span
            // covers engine, bank and cue-player setup.
            using (new ProfileMarker(SOLLETRO_ProfilerManager.loadAudio))
            {
                _audioEngine = new AudioEngine("AudioContent\\Audio\\Chapter1.xgs");
                CreateBanks();

                // Each sound object receives only the banks whose cues it plays. Health, cinematic
                // and kinetic sounds each draw on two.
                _ambientSounds.Initialize(AmbienceSoundBank);
                _environmentSounds.Initialize();
                _cinematicSounds.Initialize(GuiSoundBank, WeaponSoundBank);
                _displayBoxSounds.Initialize(GuiSoundBank);
                _guiSounds.Initialize(GuiSoundBank);
                _healthSounds.Initialize(InteractionSoundBank, CreaturesSoundBank);
                _interactSounds.Initialize(InteractionSoundBank);
                _kineticEnergySounds.Initialize(KineticEnergySoundBank, WeaponSoundBank);
                _menuSounds.Initialize(GuiSoundBank);
                _tractorBeamSounds.Initialize(GuiSoundBank);
                _weaponSounds.Initialize(WeaponSoundBank);

                // Music gets the engine as well as its bank because it looks up audio categories
                // by name to control volume.
                _triggeredMusic.Initialize(_audioEngine, MusicSoundBank);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Begin and End bracket the whole frame's audio work for garbage tracking.
            GarbageTracer.Begin(Garbage.GC_AudioManager);

            var timeElapsed = GUIHelper.GetTimeElapsed(gameTime);

            UpdateMusic(timeElapsed);
            UpdateSounds(timeElapsed);

            // Runs after volumes and cues are set, so the engine processes this frame's cue and
            // category changes in the same frame.
            _audioEngine.Update();

            GarbageTracer.End();
        }

        /// <summary>
        /// Registers one cue player under an event key. The cue name is the sound enum member's
        /// name, so eWeaponSound.GrenadeExplosion looks up the cue "GrenadeExplosion". The enum
        /// member names must therefore match the bank's cue names exactly.
        /// </summary>
        public static void AddSound<TEEventEnum, TESoundEnum>(
            SoundBank soundBank,
            System.Collections.Generic.IDictionary<int, CuePlayer>
            cuePlayers, TEEventEnum eventEnum, TESoundEnum soundEnum)
        {
            // Enum types are checked at run time. A non-enum argument throws NotSupportedException
            // before anything is added.
            if (!typeof(TEEventEnum).IsEnum)
            {
                throw new NotSupportedException("TEEventEnum must be an Enum");
            }

            if (!typeof(TESoundEnum).IsEnum)
            {
                throw new NotSupportedException("TESoundEnum must be an Enum");
            }

            // The key is the event value's integer form. Dictionary.Add throws on a duplicate key,
            // so event values sharing one dictionary must all have distinct integers, even when
            // they come from different enum types.
            cuePlayers.Add(
                Convert.ToInt32(eventEnum),
                new CuePlayer(soundBank, soundEnum.ToString()));
        }

        /// <summary>
        /// Works like the two-enum overload, but takes the cue name directly, for cues whose names
        /// do not match an enum member.
        /// </summary>
        public static void AddSound<TEEventEnum>(
            SoundBank soundBank,
            System.Collections.Generic.IDictionary<int, CuePlayer> cuePlayers,
            TEEventEnum eventEnum, string soundName)
        {
            if (!typeof(TEEventEnum).IsEnum)
            {
                throw new NotSupportedException("TEEventEnum must be an Enum");
            }

            cuePlayers.Add(
                Convert.ToInt32(eventEnum),
                new CuePlayer(soundBank, soundName));
        }

        /// <summary>
        /// All banks are created against the one engine, so _audioEngine must already be set when
        /// this runs.
        /// </summary>
        private void CreateBanks()
        {
            _ambienceWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\Ambience.xwb");
            AmbienceSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\AmbienceSB.xsb");

            _creaturesWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\Creatures.xwb");
            CreaturesSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\CreaturesSB.xsb");

            _guiWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\GUI.xwb");
            GuiSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\GUISB.xsb");

            _interactionWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\Interaction.xwb");
            InteractionSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\InteractionSB.xsb");

            _kineticEnergyWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\KineticEnergy.xwb");
            KineticEnergySoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\KineticEnergySB.xsb");

            _musicWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\Music.xwb");
            MusicSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\MusicSB.xsb");

            _weaponsWaveBank = new WaveBank(_audioEngine, "AudioContent\\Audio\\Weapons.xwb");
            WeaponSoundBank = new SoundBank(_audioEngine, "AudioContent\\Audio\\WeaponsSB.xsb");
        }

        /// <summary>
        /// Ambient and environment sounds are not subscribed here; UpdateSounds drives them
        /// instead. Music subscribes separately in TriggeredMusic.Initialize.
        /// </summary>
        private void AddEventHandlers()
        {
            CinematicEvents.Handlers += _cinematicSounds.OnEvents;
            DisplayBoxEvents.Handlers += _displayBoxSounds.OnEvents;
            HealthEvents.Handlers += _healthSounds.OnEvents;
            GUIEvents.Handlers += _guiSounds.OnEvents;
            InteractEvents.Handlers += _interactSounds.OnEvents;
            KineticEnergyEvents.Handlers += _kineticEnergySounds.OnEvents;
            MenuEvents.Handlers += _menuSounds.OnEvents;
            WeaponEvents.Handlers += _weaponSounds.OnEvents;
            TractorBeamEvents.Handlers += _tractorBeamSounds.OnEvents;
        }

        private void UpdateMusic(float timeElapsed)
        {
            _triggeredMusic.Update(timeElapsed);
        }

        private void UpdateSounds(float timeElapsed)
        {
            if (PlayEnvironmentalSounds)
            {
                // Ambient sounds follow the camera's current environmental location, which is read
                // fresh each frame.
                _ambientSounds.Update(timeElapsed, GlobalAccess.TheCamera.GetData().EnvironmentalState.Location);
                _environmentSounds.Update(timeElapsed);
            }
                
            // Weapon sounds advance every frame, whatever PlayEnvironmentalSounds is.
            _weaponSounds.Update(timeElapsed);
        }
    }
}
