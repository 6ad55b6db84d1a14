/*
 * Turns kinetic energy events into queued visual effects and temporary flash lights through the
 * VisualEffectsManager given to the constructor. OnEvents switches on the event type. Weapon hits
 * and explosions pick an effect and a flash setting from the weapon settings, then fall through to
 * queue the effect and create a light. Footsteps, melee impacts, energy changes and pickups only
 * queue an effect and return, while bounces, substance-hit events and returns to sender do
 * nothing. GetVisualEffect picks an effect from the struck substance and limits how often effects
 * are added per entity, using a timer stored on that entity.
 */
using System;
using Microsoft.Xna.Framework;
using Belmerio.Settings;

namespace Belmerio.RenderTree
{
    public class KineticEnergyVisualEffects
    {
        /// <summary>
        /// The threshold compared with an attached entity's TimeSinceVisualEffectAdded in
        /// GetVisualEffect; below it, that entity gets eVisualEffect.None instead of a new effect.
        /// </summary>
        private static float ENTITY_VISUAL_EFFECT_MINIMUM_INTERVAL = 1.05f;      // Multiple of dt between 2 Entity visual effects added
        /// <summary>
        /// Raises only the flash light of grenade launcher, rocket, hand grenade and land mine
        /// explosions: for an event at Y = 2.0 the light sits at Y = 2.6, while the queued effect
        /// keeps the event position.
        /// </summary>
        private const float EXPLOSION_FLASH_VERTICAL_OFFSET = 0.6f;

        /// <summary>
        /// Receives every effect and light this class produces and is never replaced after
        /// construction.
        /// </summary>
        private readonly VisualEffectsManager _visualEffectsManager;

        public KineticEnergyVisualEffects(VisualEffectsManager visualEffectsManager)
        {
            _visualEffectsManager = visualEffectsManager;
        }


        public void Update(float timeElapsed)
        {
            // Nothing to update
        }


        /// <summary>
        /// The sender is ignored, and the outcome depends only on the args' Type, Substance,
        /// Position and attachment. Any case that breaks instead of returning must assign both
        /// visualEffectType and flashSettings, because both are used after the switch.
        /// </summary>
        public void OnEvents(object sender, KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            eVisualEffect visualEffectType;
            Belmerio.Core.FlashSettings flashSettings;
            // Vector3 is a struct, so this is a copy: raising flashPosition.Y below moves only the
            // light, not the args' Position.
            Vector3 flashPosition = kineticEnergyEventArgs.Position;

            switch (kineticEnergyEventArgs.Type)
            {
                case eKineticEnergyEventType.ShotgunShrapnelHit:
                    // Bullet and shrapnel hits take their effect from the hit substance, so a
                    // throttled entity can yield None here while the flash light is still created.
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.shotgun.impactFlash;
                    break;
                case eKineticEnergyEventType.SniperRifleBulletHit:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.sniperRifle.impactFlash;
                    break;
                case eKineticEnergyEventType.AssaultRifleBulletHit:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.assaultRifle.impactFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolBoltExplosionAlphaPower:
                    // On Macropus blood the plasma explosion first queues a blood effect, then the
                    // explosion effect below. Because GetVisualEffect resets the attached entity's
                    // timer, a second hit on the same entity within the interval gets no blood
                    // effect.
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.ExplosionIMC_PlasmaPistolBoltAlpha01;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionAlphaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolBoltExplosionBetaPower:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.ExplosionIMC_PlasmaPistolBoltBeta01;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionBetaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolBoltExplosionOmegaPower:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.ExplosionIMC_PlasmaPistolBoltOmega01;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionOmegaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaRifleBoltHit:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.ExplosionIMC_PlasmaRifleBolt01;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaRifle.explosionFlash;
                    break;
                case eKineticEnergyEventType.GrenadeLauncherRoundExplosion:
                    visualEffectType = eVisualEffect.ExplosionIMC_GrenadeLauncherRound01;
                    flashSettings = SettingsSingleton.Instance.Weapon.grenadeLauncher.explosionFlash;
                    flashPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                case eKineticEnergyEventType.RocketLauncherRoundExplosion:
                    visualEffectType = eVisualEffect.ExplosionIMC_RocketLauncherRound01;
                    flashSettings = SettingsSingleton.Instance.Weapon.rocketLauncher.explosionFlash;
                    flashPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                // A hand grenade bounce produces neither effect nor light.
                case eKineticEnergyEventType.HandGrenadeBounce:
                    return;
                case eKineticEnergyEventType.HandGrenadeExplosion:
                    // Set before QueueEffect below, so the explosion effect is queued with no
                    // attached entity.
                    kineticEnergyEventArgs.BaseEntityAttachedTo = null;       // The grenade entity is about to get destroyed
                    visualEffectType = eVisualEffect.ExplosionIMC_HandGrenade01;
                    flashSettings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
                    flashPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                // These types are handled on purpose but produce neither effect nor light; listing
                // them keeps them out of the throwing default.
                case eKineticEnergyEventType.LandMineBounce:
                case eKineticEnergyEventType.ReturnToSender:
                case eKineticEnergyEventType.ImpactSubstanceHitPlayer:
                case eKineticEnergyEventType.ImpactSubstanceHitEnemy:
                case eKineticEnergyEventType.ImpactSubstanceHitNarcoticSubstance:
                case eKineticEnergyEventType.ImpactSubstanceHitSolid:
                case eKineticEnergyEventType.ImpactSubstanceHitSolidEnd:
                    return;
                case eKineticEnergyEventType.LandMineExplosion:
                    visualEffectType = eVisualEffect.ExplosionIMC_LandMine01;
                    flashSettings = SettingsSingleton.Instance.Weapon.heldLandMine.explosionFlash;
                    flashPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                // Footsteps queue an effect chosen by substance, subject to the same per-entity
                // throttle, and create no light.
                case eKineticEnergyEventType.Footstep:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);
                    return;
                // These take the same path as footsteps: an effect chosen by substance and
                // throttle, and no flash.
                case eKineticEnergyEventType.OmegaEnergyRegenerate:
                case eKineticEnergyEventType.OmegaEnergyLoss:
                case eKineticEnergyEventType.ImpactFromUrchinMelee:
                case eKineticEnergyEventType.ImpactFromKickThrown:
                case eKineticEnergyEventType.ImpactFromKickHit:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);
                    return;
                // Echinod melee, Echinod death and pickups use a fixed effect that bypasses both
                // the substance mapping and the throttle, and they create no light.
                case eKineticEnergyEventType.ImpactFromEchinodMelee:
                    _visualEffectsManager.QueueEffect(eVisualEffect.ImpactMacropusEchinodAcid01, kineticEnergyEventArgs);
                    return;
                case eKineticEnergyEventType.EchinodDeathExplosion:
                    _visualEffectsManager.QueueEffect(eVisualEffect.ExplosionMacropusEchinodDeath01, kineticEnergyEventArgs);
                    return;
                case eKineticEnergyEventType.Pickup:
                    _visualEffectsManager.QueueEffect(eVisualEffect.Pickup, kineticEnergyEventArgs);
                    return;
                default:
                    // Any event type not listed here throws, so each new eKineticEnergyEventType
                    // value needs its own case.
                    throw new ArgumentOutOfRangeException("WeaponVisualEffects must handle every eKineticEnergyEventType, but an unknown one (" + kineticEnergyEventArgs.Type + ") was found!");
            }

            // If here, then the visualEffectType has been selected

            _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);

            // If here, then flashSettings has been selected

            _visualEffectsManager.InstantiateTemporaryLight(flashPosition, flashSettings);
        }


        /// <summary>
        /// True only for the two Macropus blood substances; humanoid blood and surface substances
        /// give false, so plasma hits on them queue only the explosion.
        /// </summary>
        private static bool SubstanceIsMacropaiBlood(KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            return kineticEnergyEventArgs.Substance == eSubstance.BloodMacropusUrchin || kineticEnergyEventArgs.Substance == eSubstance.BloodMacropusEchinod;
        }


        /// <summary>
        /// Returns eVisualEffect.None when the attached entity received an effect too recently;
        /// otherwise it maps the substance to an effect.
        /// </summary>
        private static eVisualEffect GetVisualEffect(KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            Belmerio.Core.IBaseEntityInterface visualEffectTarget = kineticEnergyEventArgs.BaseEntityAttachedTo;
            // Events without an attached entity skip the throttle entirely. With one, a timer at
            // 1.2 (at least 1.05) is reset to 0 and an effect is chosen, while a timer at 0.8
            // returns None and leaves the timer unchanged.
            if (kineticEnergyEventArgs.BaseEntityAttachedTo != null)
            {
                if (visualEffectTarget.TimeSinceVisualEffectAdded >= ENTITY_VISUAL_EFFECT_MINIMUM_INTERVAL)
                {
                    // Reset timer
                    visualEffectTarget.TimeSinceVisualEffectAdded = 0f;
                }
                else
                {
                    return eVisualEffect.None;
                }
            }

            // Any substance without its own case falls back to the concrete impact effect, the
            // same as Concrete.
            switch (kineticEnergyEventArgs.Substance)
            {
                case eSubstance.BloodHumanoid:
                    return eVisualEffect.BloodHuman01;
                case eSubstance.BloodMacropusUrchin:
                    return eVisualEffect.BloodMacropusUrchin01;
                case eSubstance.BloodMacropusEchinod:
                    return eVisualEffect.BloodMacropusEchinod01;
                case eSubstance.Concrete:
                    return eVisualEffect.ImpactConcrete01;
                case eSubstance.Metal:
                    return eVisualEffect.ImpactMetal01;
                case eSubstance.Gravel:
                    return eVisualEffect.ImpactGravel01;
                case eSubstance.Liquid:
                    return eVisualEffect.ImpactWater01;
                default:
                    return eVisualEffect.ImpactConcrete01;
            }
        }
    }
}
