/*
 * Plays impact, explosion and melee-hit sounds for kinetic energy events. Populate fills two
 * integer-keyed tables of cue players and creates a single ricochet cue. One table is keyed by
 * event type and holds explosions and melee hits. The other is keyed by the struck substance.
 * OnEvents routes the four substance-impact events through GetCuePlayer, which picks either the
 * substance cue or the ricochet cue. It ignores the solid-end event, and looks any other event up
 * in the event table, playing nothing when there is no entry. Initialize must run before the first
 * event, because until then the tables are empty and the ricochet cue is null.
 */
using System;
using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class KineticEnergySounds
    {
        /// <summary>
        /// Both banks are needed. Explosion cues come from the weapon bank, and melee and impact
        /// cues come from the kinetic bank.
        /// </summary>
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
                // narcotic cases also ricochet; only the solid case uses a plasma bolt, which does
                // not.
                case eKineticEnergyEventType.ImpactSubstanceHitPlayer:
                    // Example: an impact on Gravel that hits the player passes an assault rifle
                    // bullet, which ricochets. So the ricochet cue plays, not the gravel cue.
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.IMC_AssaultRifleBullet)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitEnemy:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.IMC_SniperRifleBullet)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitNarcoticSubstance:
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.IMC_ShotgunShrapnel)
                        .Play();
                    break;

                case eKineticEnergyEventType.ImpactSubstanceHitSolid:
                    // On Gravel this plays the gravel cue. On Metal it plays the concrete cue,
                    // since Populate maps Metal to that cue.
                    GetCuePlayer(kineticEnergyEventArgs.Substance, eDamageType.IMC_PlasmaRifleBolt)
                        .Play();
                    break;

                // Returns before the default lookup, so this event plays nothing even if a cue
                // were registered under its value.
                case eKineticEnergyEventType.ImpactSubstanceHitSolidEnd:
                    return;

                default:
                    // The key is the event type's integer value, matching how AddSound keyed the
                    // entries.
                    var dictionaryKey = (int)kineticEnergyEventArgs.Type;

                    // Events with no registered cue play nothing rather than throwing.
                    if (_cuePlayers.ContainsKey(dictionaryKey))
                    {
                        _cuePlayers[dictionaryKey].Play();
                    }
                    break;
            }
        }

        /// <summary>
        /// Each AddSound call throws if its key is already in that table, so every event value and
        /// every substance may appear only once per table. Separate keys sharing one cue name, as
        /// the substances below do, are allowed.
        /// </summary>
        private void Populate(
            SoundBank kineticSoundBank,
            SoundBank weaponSoundBank)
        {
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolBoltExplosionAlphaPower, eWeaponSound.PlasmaPistolBoltExplosionAlphaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolBoltExplosionBetaPower, eWeaponSound.PlasmaPistolBoltExplosionBetaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaPistolBoltExplosionOmegaPower, eWeaponSound.PlasmaPistolBoltExplosionOmegaPower);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.PlasmaRifleBoltHit, eWeaponSound.PlasmaRifleBoltExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.GrenadeLauncherRoundExplosion, eWeaponSound.GrenadeLauncherRoundExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.HandGrenadeExplosion, eWeaponSound.GrenadeExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.LandMineBounce, eWeaponSound.HeldLandMinePlacement);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.LandMineExplosion, eWeaponSound.HeldLandMineExplosion);
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eKineticEnergyEventType.RocketLauncherRoundExplosion, eWeaponSound.RocketLauncherRoundExplosion);

            // Melee and kick impacts come from the kinetic bank but go into the same event table
            // as the explosions.
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.ImpactFromUrchinMelee, eKineticSound.ImpactFromUrchinMelee);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.ImpactFromEchinodMelee, eKineticSound.ImpactFromEchinodMelee);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.ImpactFromKickThrown, eKineticSound.ImpactFromKickThrown);
            GC_AudioManager.AddSound(kineticSoundBank, _cuePlayers, eKineticEnergyEventType.ImpactFromKickHit, eKineticSound.ImpactFromKickHit);

            // This table's keys are the eSubstance integer values. GetCuePlayer indexes it with
            // (int)substance, which gives the same numbers.
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Concrete, eKineticSound.ImpactConcrete);
            // Plaster and Metal reuse the concrete cue, Foliage the gravel cue, and blood uses the
            // liquid cue.
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Plaster, eKineticSound.ImpactConcrete);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Metal, eKineticSound.ImpactConcrete);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Foliage, eKineticSound.ImpactGravel);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Gravel, eKineticSound.ImpactGravel);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.Liquid, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.BloodHumanoid, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.BloodMacropusUrchin, eKineticSound.ImpactLiquid);
            GC_AudioManager.AddSound(kineticSoundBank, _substanceCuePlayers, eSubstance.BloodMacropusEchinod, eKineticSound.ImpactLiquid);

            // Held outside both tables because GetCuePlayer chooses it by damage type, not by
            // substance or event.
            _ricochetCuePlayer = new CuePlayer(kineticSoundBank, eKineticSound.ImpactBulletRicochet.ToString());
        }

        /// <summary>
        /// Every substance named in this switch has an entry from Populate, so the indexers find
        /// their key. Any eSubstance value not named here throws ArgumentOutOfRangeException.
        /// </summary>
        private CuePlayer GetCuePlayer(eSubstance substance, eDamageType damageType)
        {
            switch (substance)
            {
                case eSubstance.Concrete:
                case eSubstance.Plaster:
                case eSubstance.Metal:
                case eSubstance.Gravel:
                case eSubstance.Foliage:
                    // Applies to hard surfaces only. Concrete with IMC_SniperRifleBullet gives the
                    // ricochet cue; Concrete with IMC_PlasmaRifleBolt gives the concrete cue.
                    return Ricochets(damageType)
                        ? _ricochetCuePlayer
                        : _substanceCuePlayers[(int)substance];

                case eSubstance.Liquid:
                case eSubstance.BloodHumanoid:
                case eSubstance.BloodMacropusUrchin:
                case eSubstance.BloodMacropusEchinod:
                    // Liquids and blood never ricochet, whatever the damage type.
                    return _substanceCuePlayers[(int)substance];

                case eSubstance.None:
                    // None falls back to the Liquid entry, which is the liquid impact cue.
                    return _substanceCuePlayers[(int)eSubstance.Liquid];

                default:
                    throw new ArgumentOutOfRangeException("KineticEnergySounds must handle every eSubstance type, but an unknown one (" + substance + ") was found!");
            }
        }

        /// <summary>
        /// Returns true only for the three damage types listed. Every other damage type returns
        /// false, including the plasma bolt.
        /// </summary>
        private static bool Ricochets(eDamageType damageType)
        {
            switch (damageType)
            {
                case eDamageType.IMC_AssaultRifleBullet:
                case eDamageType.IMC_ShotgunShrapnel:
                case eDamageType.IMC_SniperRifleBullet:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Keyed by the integer value of eKineticEnergyEventType. It is read only in the default
        /// branch of OnEvents.
        /// </summary>
        private readonly Dictionary<int, CuePlayer>
            _cuePlayers = new Dictionary<int, CuePlayer>();

        /// <summary>
        /// Keyed by the integer value of eSubstance. Populate puts nine entries in it.
        /// </summary>
        private readonly Dictionary<int, CuePlayer>
            _substanceCuePlayers = new Dictionary<int, CuePlayer>();

        /// <summary>
        /// Null until Populate runs. One instance serves every ricochet.
        /// </summary>
        private CuePlayer _ricochetCuePlayer;
    }
}
