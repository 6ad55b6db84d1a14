/*
 * Plays weapon sounds in two ways. Most weapon events map to one-shot cues: Populate registers
 * them with GC_AudioManager.AddSound in a private table keyed by the eWeaponEventType's integer
 * value, and OnEvents plays the CuePlayer that matches each incoming event. The plasma pistol
 * charge is instead one long-lived cue held in static fields. Initialize starts and immediately
 * pauses it, the PlasmaPistolIsCharging setter resumes or pauses it whenever the state changes,
 * and Update writes the remapped UnitPlasmaPistolChargingVolume into its "Volume" variable while
 * charging. Initialize must run before the setter or Update touches the cue.
 */
using System.Collections.Generic;

using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class WeaponSounds
    {
        /// <summary>
        /// Filled only by Populate and owned by each instance, unlike the static charging state
        /// below.
        /// </summary>
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        /// <summary>
        /// Both bounds are passed to the Remapper as its second range. The minimum is also the
        /// value written to the cue before it is first paused.
        /// </summary>
        private const float PLASMA_PISTOL_CHARGING_MINIMUM_VOLUME = -25.0f;
        private const float PLASMA_PISTOL_CHARGING_MAXIMUM_VOLUME = -11.0f;
        private const string PLASMA_PISTOL_VOLUME_VARIABLE = "Volume";
        /// <summary>
        /// These fields are static, so every WeaponSounds instance shares one charging cue,
        /// remapper and flag. A second Initialize replaces the cue and remapper for all of them.
        /// </summary>
        private static Cue _plasmaPistolChargingCue;
        private static Remapper _plasmaPistolVolumeRemapper;
        private static bool _plasmaPistolIsCharging;

        /// <summary>
        /// Set from outside and read by Update while charging. The setter resets it to 0 when
        /// charging starts, so a value left over from an earlier charge is not mapped again.
        /// </summary>
        public static float UnitPlasmaPistolChargingVolume { get; set; }

        public static bool PlasmaPistolIsCharging
        {
            // The getter is private, so only this class reads the flag; other code can only set
            // it.
            private get
            {
                return _plasmaPistolIsCharging;
            }
            set
            {
                // Only a change of state touches the cue: true after false resumes it, and false
                // after true pauses it. Repeating the current value only reassigns the field. Any
                // change of state before Initialize dereferences a null cue.
                if (value)
                {
                    if (!_plasmaPistolIsCharging)
                    { 
                        _plasmaPistolChargingCue.Resume();
                        UnitPlasmaPistolChargingVolume = 0.0f;
                    }
                }
                else if (_plasmaPistolIsCharging)
                {
                    _plasmaPistolChargingCue.Pause();
                }
                _plasmaPistolIsCharging = value;
            }
        }

        public void Initialize(SoundBank soundBank)
        {
            _plasmaPistolVolumeRemapper = new Remapper(0.0f, 1.0f, PLASMA_PISTOL_CHARGING_MINIMUM_VOLUME,
                PLASMA_PISTOL_CHARGING_MAXIMUM_VOLUME);
            _plasmaPistolChargingCue = soundBank.GetCue(eWeaponSound.PlasmaPistolCharge.ToString());
            // Playing and then pausing leaves a paused cue that the setter can Resume later; the
            // Volume variable is set to the minimum in between.
            _plasmaPistolChargingCue.Play();
            _plasmaPistolChargingCue.SetVariable(PLASMA_PISTOL_VOLUME_VARIABLE, PLASMA_PISTOL_CHARGING_MINIMUM_VOLUME);
            _plasmaPistolChargingCue.Pause();

            // Populate must come after the charging cue is fetched, because its PlasmaPistolCharge
            // entry reads _plasmaPistolChargingCue.Name.
            Populate(soundBank);
        }

        /// <summary>
        /// timeElapsed is unused. While charging, each call maps the current unit volume into the
        /// cue's Volume variable; otherwise the variable keeps whatever value was last written.
        /// </summary>
        public void Update(float timeElapsed)
        {
            if (PlasmaPistolIsCharging)
            {
                var volume = _plasmaPistolVolumeRemapper.Map(UnitPlasmaPistolChargingVolume);
                _plasmaPistolChargingCue.SetVariable(PLASMA_PISTOL_VOLUME_VARIABLE, volume);
            }
        }

        public void OnEvents(object sender, WeaponEventArgs weaponEventArgs)
        {
            int eventType = (int)weaponEventArgs.Type;
            // Unregistered event types play nothing, and neither do events that arrive before
            // Initialize.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        private void Populate(SoundBank soundBank)
        {
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunSwapTo, eWeaponSound.ShotgunSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunAim, eWeaponSound.ShotgunAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunLower, eWeaponSound.ShotgunLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunPump, eWeaponSound.ShotgunPump);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunFire, eWeaponSound.ShotgunFire);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.ShotgunReload, eWeaponSound.ShotgunReload);

            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.SniperRifleSwapTo, eWeaponSound.SniperRifleSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.SniperRifleAim, eWeaponSound.SniperRifleAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.SniperRifleLower, eWeaponSound.SniperRifleLower);
            // SniperRifleFire maps to SniperRifleShot, the only fire event here whose cue name
            // does not end in Fire.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.SniperRifleFire, eWeaponSound.SniperRifleShot);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.SniperRifleReload, eWeaponSound.SniperRifleReload);
            
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.AssaultRifleSwapTo, eWeaponSound.AssaultRifleSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.AssaultRifleAim, eWeaponSound.AssaultRifleAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.AssaultRifleLower, eWeaponSound.AssaultRifleLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.AssaultRifleFire, eWeaponSound.AssaultRifleFire);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.AssaultRifleReload, eWeaponSound.AssaultRifleReload);
            
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolSwapTo, eWeaponSound.PlasmaPistolSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolAim, eWeaponSound.PlasmaPistolAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolLower, eWeaponSound.PlasmaPistolLower);
            // Each of the three fire power levels has its own cue, so OnEvents tells them apart by
            // event type alone.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolFireAlphaPower, eWeaponSound.PlasmaPistolFireAlphaPower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolFireBetaPower, eWeaponSound.PlasmaPistolFireBetaPower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolFireOmegaPower, eWeaponSound.PlasmaPistolFireOmegaPower);
            // This entry is keyed by the charging cue's name rather than by an eWeaponSound name like
            // the other entries.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaPistolCharge, _plasmaPistolChargingCue.Name);
            
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaRifleSwapTo, eWeaponSound.PlasmaRifleSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaRifleAim, eWeaponSound.PlasmaRifleAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaRifleLower, eWeaponSound.PlasmaRifleLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.PlasmaRifleFire, eWeaponSound.PlasmaRifleFire);
            
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.RocketLauncherSwapTo, eWeaponSound.RocketLauncherSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.RocketLauncherAim, eWeaponSound.RocketLauncherAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.RocketLauncherLower, eWeaponSound.RocketLauncherLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.RocketLauncherFire, eWeaponSound.RocketLauncherFire);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.RocketLauncherReload, eWeaponSound.RocketLauncherReload);

            // Grenade and land mine entries share cues. LandMineSwapTo, HeldGrenadeSwitchFrom and
            // HeldLandMineSwitchFrom all play HeldLandMineSwitchTo, and held grenade aim and lower
            // reuse the land mine cues. HandGrenadeSwapTo plays GrenadeThrow, while
            // HandGrenadeThrow plays HeldLandMinePlacement.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.LandMineSwapTo, eWeaponSound.HeldLandMineSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HandGrenadeSwapTo, eWeaponSound.GrenadeThrow);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HeldGrenadeSwitchFrom, eWeaponSound.HeldLandMineSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HeldGrenadeAim, eWeaponSound.HeldLandMineAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HeldGrenadeLower, eWeaponSound.HeldLandMineLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HandGrenadeThrow, eWeaponSound.HeldLandMinePlacement);

            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.GrenadeLauncherSwapTo, eWeaponSound.GrenadeLauncherSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.GrenadeLauncherAim, eWeaponSound.GrenadeLauncherAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.GrenadeLauncherLower, eWeaponSound.GrenadeLauncherLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.GrenadeLauncherFire, eWeaponSound.GrenadeLauncherFire);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.GrenadeLauncherReload, eWeaponSound.GrenadeLauncherReload);

            // These land mine entries reuse the same held-land-mine cues already registered above
            // for the grenade events.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.HeldLandMineSwitchFrom, eWeaponSound.HeldLandMineSwitchTo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.LandMineAim, eWeaponSound.HeldLandMineAim);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eWeaponEventType.LandMineLower, eWeaponSound.HeldLandMineLower);
        }
    }
}
