using System;
using Microsoft.Xna.Framework;
using Belmerio.Settings;

namespace Belmerio.RenderTree
{
    /// <summary>
    /// Maps each kinetic energy event to a queued visual effect and, for weapon impacts and
    /// explosions, a temporary flash light; holds no per-frame state.
    /// </summary>
    public class KineticEnergyVisualEffects
    {
        /// <summary>
        /// Compared against each entity's TimeSinceVisualEffectAdded, so hits on the same entity
        /// closer together than this yield NoEffect instead of stacking effects.
        /// </summary>
        private static float ENTITY_VISUAL_EFFECT_MINIMUM_INTERVAL = 1.05f;      // Multiple of dt between 2 Entity visual effects added
        private const float EXPLOSION_FLASH_VERTICAL_OFFSET = 0.6f;

        private readonly VisualEffectsManager _visualEffectsManager;

        public KineticEnergyVisualEffects(VisualEffectsManager visualEffectsManager)
        {
            _visualEffectsManager = visualEffectsManager;
        }


        /// <summary>
        /// Present for the caller's update loop; all work happens in OnEvents.
        /// </summary>
        public void Update(float timeElapsed)
        {
            // Nothing to update
        }


        /// <summary>
        /// Every handled type either returns early, queuing at most one effect and no light, or
        /// breaks with both an effect and flash settings chosen; unknown types throw.
        /// </summary>
        public void OnEvents(object sender, KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            eVisualEffect visualEffectType;
            Belmerio.Core.FlashSettings flashSettings;
            // A copy of the event position, so the explosion offset below moves only the flash,
            // not the queued effect.
            Vector3 visualEffectPosition = kineticEnergyEventArgs.Position;

            switch (kineticEnergyEventArgs.Type)
            {
                case eKineticEnergyEventType.ShotgunImpact:
                    // May be NoEffect when the hit entity is still inside its cooldown; the flash
                    // light is still created.
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.shotgun.impactFlash;
                    break;
                case eKineticEnergyEventType.SniperRifleImpact:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.sniperRifle.impactFlash;
                    break;
                case eKineticEnergyEventType.AssaultRifleImpact:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    flashSettings = SettingsSingleton.Instance.Weapon.assaultRifle.impactFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolAlphaImpact:
                    // Only blood hits get a second, substance effect on top of the plasma impact;
                    // for other substances only the plasma effect and flash are queued.
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.PlasmaPistolAlphaImpact;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionAlphaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolBetaImpact:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.PlasmaPistolBetaImpact;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionBetaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaPistolOmegaImpact:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.PlasmaPistolOmegaImpact;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.explosionOmegaFlash;
                    break;
                case eKineticEnergyEventType.PlasmaRifleImpact:
                    if (SubstanceIsMacropaiBlood(kineticEnergyEventArgs))
                        _visualEffectsManager.QueueEffect(GetVisualEffect(kineticEnergyEventArgs), kineticEnergyEventArgs);
                    visualEffectType = eVisualEffect.PlasmaRifleImpact;
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaRifle.explosionFlash;
                    break;
                case eKineticEnergyEventType.GrenadeLauncherProjectileExplosion:
                    visualEffectType = eVisualEffect.GrenadeLauncherExplosion;
                    flashSettings = SettingsSingleton.Instance.Weapon.grenadeLauncher.explosionFlash;
                    // Raises the flash light above the explosion point by 0.6 units; the effect
                    // keeps the event's own position.
                    visualEffectPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                case eKineticEnergyEventType.RocketLauncherProjectileExplosion:
                    visualEffectType = eVisualEffect.RocketLauncherExplosion;
                    flashSettings = SettingsSingleton.Instance.Weapon.rocketLauncher.explosionFlash;
                    visualEffectPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                // Handled elsewhere or needs no visual, so neither effect nor flash.
                case eKineticEnergyEventType.I_GrenadeLauncherGroundedExplosion:
                    return;
                case eKineticEnergyEventType.GrenadeLauncherHeldExplosion:
                    // Cleared before queuing so the effect is not attached to an entity that will
                    // no longer exist; this also means GetVisualEffect's cooldown is not involved.
                    kineticEnergyEventArgs.BaseEntityAttachedTo = null;       // The grenade entity is about to get destroyed
                    visualEffectType = eVisualEffect.HeldGrenadeExplosion;
                    flashSettings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
                    visualEffectPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                case eKineticEnergyEventType.I_LandMineGroundedExplosion:
                case eKineticEnergyEventType.ReturnToSender:
                    return;
                case eKineticEnergyEventType.LandMineHeldExplosion:
                    visualEffectType = eVisualEffect.HeldLandMineExplosion;
                    flashSettings = SettingsSingleton.Instance.Weapon.heldLandMine.explosionFlash;
                    visualEffectPosition.Y += EXPLOSION_FLASH_VERTICAL_OFFSET;
                    break;
                case eKineticEnergyEventType.Footstep:
                    // Footsteps share the per-entity cooldown with impacts, so a recent hit can
                    // suppress a footstep effect and vice versa.
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);
                    return;
                case eKineticEnergyEventType.OmegaEnergyRegenerate:
                case eKineticEnergyEventType.OmegaEnergyLoss:
                    visualEffectType = GetVisualEffect(kineticEnergyEventArgs);
                    _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);
                    return;
                case eKineticEnergyEventType.Pickup:
                    _visualEffectsManager.QueueEffect(eVisualEffect.Pickup, kineticEnergyEventArgs);
                    return;
                default:
                    // Reaching here means a new event type was added without a mapping.
                    throw new ArgumentOutOfRangeException("WeaponVisualEffects must handle every eKineticEnergyEventType, but an unknown one (" + kineticEnergyEventArgs.Type + ") was found!");
            }

            // If here, then the visualEffectType has been selected

            _visualEffectsManager.QueueEffect(visualEffectType, kineticEnergyEventArgs);

            // If here, then flashSettings has been selected

            _visualEffectsManager.InstantiateTemporaryLight(visualEffectPosition, flashSettings);
        }


        /// <summary>
        /// True for both blood variants; used to add a blood splash under plasma impacts.
        /// </summary>
        private static bool SubstanceIsMacropaiBlood(KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            return kineticEnergyEventArgs.Substance == eSubstance.Blood || kineticEnergyEventArgs.Substance == eSubstance.BloodPaper;
        }


        /// <summary>
        /// Side effect: when the attached entity's cooldown has passed, its timer is reset to 0, so
        /// calling this twice for one event suppresses the second result. With no attached entity
        /// there is no cooldown.
        /// </summary>
        private static eVisualEffect GetVisualEffect(KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            Belmerio.Core.IBaseEntityInterface visualEffectTarget = kineticEnergyEventArgs.BaseEntityAttachedTo;
            if (kineticEnergyEventArgs.BaseEntityAttachedTo != null)
            {
                if (visualEffectTarget.TimeSinceVisualEffectAdded >= ENTITY_VISUAL_EFFECT_MINIMUM_INTERVAL)
                {
                    // Reset timer
                    visualEffectTarget.TimeSinceVisualEffectAdded = 0f;
                }
                else
                {
                    return eVisualEffect.NoEffect;
                }
            }

            switch (kineticEnergyEventArgs.Substance)
            {
                case eSubstance.Air:
                    return eVisualEffect.AirImpact;
                case eSubstance.Blood:
                    return eVisualEffect.BloodImpact;
                case eSubstance.BloodPaper:
                    return eVisualEffect.BloodPaperImpact;
                case eSubstance.Concrete:
                    return eVisualEffect.BrickImpact;
                case eSubstance.Dust:
                    return eVisualEffect.DustImpact;
                case eSubstance.Dirt:
                    return eVisualEffect.DirtImpact;
                // Unlisted substances fall back to the same effect as concrete.
                default:
                    return eVisualEffect.BrickImpact;
            }
        }
    }
}
