using System;
using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    /// <summary>
    /// Maps kinetic events to cues. Impacts on a substance use the substance table. Every other
    /// event is looked up by its enum value, and events with no entry play nothing.
    /// </summary>
    public class KineticEnergySounds
    {
        public void Initialize(SoundBank kineticSoundBank, SoundBank weaponSoundBank)
        {
            Populate(
                kineticSoundBank,
                weaponSoundBank);
        }

        public void OnEvents(object sender, KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            switch (kineticEnergyEventArgs.Type)
            {
                // The damage type passed in only decides whether a ricochet plays. The enemy and
                // narcotic cases also ricochet; only the solid case uses plasmaToBomb, which does
                // not.
                case eKineticEnergyEventType.ImpactSubstanceHitPlayer:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.kinetic)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitEnemy:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.plasmaToBattery)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitNarcoticSubstance:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.plasmaToNarcotic)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitSolid:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.plasmaToBomb)
                        .Play();
                    break;

                // This is returned early so the end of a solid impact never reaches the default
                // lookup.
                case eKineticEnergyEventType.ImpactSubstanceHitSolidEnd:
                    return;

                default:
                    var dictionaryKey = (int)kineticEnergyEventArgs.Type;

                    if (_cuePlayers.ContainsKey(dictionaryKey))
                    {
                        _cuePlayers[dictionaryKey].Play();
                    }
                    break;
            }
        }

        private void Populate(
            SoundBank kineticSoundBank,
            SoundBank weaponSoundBank)
        {
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolPowerlessExplosion, eWeaponSound.PlasmaPistolBoltExplosionAlphaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolElementaryExplosion, eWeaponSound.PlasmaPistolBoltExplosionBetaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolUltimateExplosion, eWeaponSound.PlasmaPistolBoltExplosionOmegaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaRifleExplosion, eWeaponSound.PlasmaRifleBoltExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.GrenadeLauncherExplosion, eWeaponSound.GrenadeLauncherRoundExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.GrenadeExplosion, eWeaponSound.GrenadeExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.ProximityMineStickyJump, eWeaponSound.HeldLandMinePlacement);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.HeldProximityMineExplosion, eWeaponSound.HeldLandMineExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.RocketLauncherExplosion, eWeaponSound.RocketLauncherRoundExplosion);

            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.UrchinDamageMelee, eKineticSound.ImpactFromUrchinMelee);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.EchinodDamageMelee, eKineticSound.ImpactFromEchinodMelee);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.MeleeKickThrownHitSolid, eKineticSound.ImpactFromKickThrown);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.MeleeKickHitsPlayerCharacter, eKineticSound.ImpactFromKickHit);

            // Keys here are eSubstance values in a separate dictionary, so they cannot clash with
            // event-type keys that share the same integers.
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Concrete, eKineticSound.ImpactConcrete);
            // Earth reuses the concrete cue, and Glass uses the liquid cue.
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Earth, eKineticSound.ImpactConcrete);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Gravel, eKineticSound.ImpactGravel);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Hydrogen, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Oil, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Beer, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Glass, eKineticSound.ImpactLiquid);

            _ricochetCuePlayer = new CuePlayer(kineticSoundBank, eKineticSound.ImpactBulletRicochet.ToString());
        }

        private CuePlayer GetCuePlayer(eSubstance substance, eDamageType damageType)
        {
            switch (substance)
            {
                case eSubstance.Concrete:
                case eSubstance.Earth:
                case eSubstance.Gravel:
                    return Ricochets(damageType)
                        ? _ricochetCuePlayer
                        : _substanceCuePlayers[(int)substance];

                case eSubstance.Hydrogen:
                case eSubstance.Oil:
                case eSubstance.Beer:
                case eSubstance.Glass:
                    return _substanceCuePlayers[(int)substance];

                case eSubstance.None:
                    // None falls back to the Glass entry, which is the liquid impact cue.
                    return _substanceCuePlayers[(int)eSubstance.Glass];

                default:
                    // Any new eSubstance must be added both to this switch and to Populate.
                    // Otherwise a lookup here or the dictionary read throws.
                    throw new ArgumentOutOfRangeException("KineticEnergySounds must handle every eSubstance type, but an unknown one (" + substance + ") was found!");
            }
        }

        private static bool Ricochets(eDamageType damageType)
        {
            switch (damageType)
            {
                case eDamageType.kinetic:
                case eDamageType.plasmaToNarcotic:
                case eDamageType.plasmaToBattery:
                    return true;

                default:
                    return false;
            }
        }

        private readonly Dictionary<int, CuePlayer>
            _cuePlayers = new Dictionary<int, CuePlayer>();

        private readonly Dictionary<int, CuePlayer>
            _substanceCuePlayers = new Dictionary<int, CuePlayer>();

        private CuePlayer _ricochetCuePlayer;
    }
}
