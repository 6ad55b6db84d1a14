using System;
using Core;
using Belmerio.Core;

namespace Belmerio.Engine.ForceFeedback
{
    /// <summary>
    /// Handles ForceFeedback for <see cref="WeaponEventArgs">WeaponEvents</see>.
    /// </summary>
    public class WeaponForceFeedback : BaseForceFeedback
    {
        /// <summary>
        /// All clips are built up front, and an enum value added twice makes the constructor throw.
        /// </summary>
        public WeaponForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            AddShotgunFiring();
            AddShotgunReloadShell();
            AddSniperFiring();
            AddAssaultRifleFire();
            AddAssaultRifleReloadClip();
            AddPlasmaPistolFireAlphaPower();
            AddPlasmaPistolFireBetaPower();
            AddPlasmaPistolFireOmegaPower();
            AddPlasmaPistolCharging();
            AddPlasmaRifleFireBolt();
            AddRocketLauncherFiring();
            AddRocketLauncherReload();
            AddGrenadeLauncherFiring();
            AddHandGrenadeThrow();
            AddLandMineDrop();
            AddWeaponSwapping();
        }

        public void OnEvents(Object sender, WeaponEventArgs weaponEventArgs)
        {
            PlayClipIfExists((int)weaponEventArgs.Type);
        }

        private void AddShotgunFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Four keys give a short shared punch before the 0.30 second tail-off. The rocket
            // launcher uses the same values in a separate object.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.1f, 0.35f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.25f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.ShotgunFiring, clip);
        }

        private void AddShotgunReloadShell()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            _animationClips.Add((int)WeaponEventType.ShotgunReloadShell, clip);
        }

        private void AddSniperFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // At 0.6 seconds this is the longest weapon clip, with the right motor at full
            // strength.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.5f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.6f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.SniperFiring, clip);
        }

        private void AddAssaultRifleFire()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // It lasts only 0.09 seconds, so repeated fire events retrigger it before it finishes.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.5f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.09f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.AssaultRifleFiring, clip);
        }

        private void AddAssaultRifleReloadClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.3f, 0.3f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.40f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.AssaultRifleReloadClip, clip);
        }

        private void AddPlasmaPistolFireAlphaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.PlasmaPistolFireAlphaPower, clip);
        }

        private void AddPlasmaPistolFireBetaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.PlasmaPistolFireBetaPower, clip);
        }

        private void AddPlasmaPistolFireOmegaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Charging repeats these exact values, so the two feel the same unless one is changed.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.7f));
            clip.Add(new ForceFeedbackAnimationFrame(0.08f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.20f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.PlasmaPistolFireOmegaPower, clip);
        }

        private void AddPlasmaPistolCharging()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.7f));
            clip.Add(new ForceFeedbackAnimationFrame(0.08f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.20f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.PlasmaPistolCharging, clip);
        }

        private void AddPlasmaRifleFireBolt()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.8f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.PlasmaRifleFireBolt, clip);
        }

        private void AddRocketLauncherFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.1f, 0.35f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.25f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.RocketLauncherFiring, clip);
        }

        private void AddRocketLauncherReload()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            _animationClips.Add((int)WeaponEventType.RocketLauncherReload, clip);
        }

        private void AddGrenadeLauncherFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Only the left motor is used, fading from 0.4 over 0.30 seconds.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.4f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.GrenadeLauncherFiring, clip);        
        }

        private void AddHandGrenadeThrow()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.11f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.HandGrenadeThrow, clip);
        }

        private void AddLandMineDrop()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.11f, 0.0f, 0.0f));
            _animationClips.Add((int)WeaponEventType.LandMineDrop, clip);
        }

        private void AddWeaponSwapping()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // One clip instance is shared by every weapon-swapping key, so changing it changes all
            // nine.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            _animationClips.Add((int)WeaponEventType.AssaultRifleSwapping, clip);
            _animationClips.Add((int)WeaponEventType.GrenadeLauncherSwapping, clip);
            _animationClips.Add((int)WeaponEventType.HandGrenadeSwapping, clip);
            _animationClips.Add((int)WeaponEventType.LandMineSwapping, clip);
            _animationClips.Add((int)WeaponEventType.PlasmaPistolSwapping, clip);
            _animationClips.Add((int)WeaponEventType.PlasmaRifleSwapping, clip);
            _animationClips.Add((int)WeaponEventType.RocketLauncherSwapping, clip);
            _animationClips.Add((int)WeaponEventType.ShotgunSwapping, clip);
            _animationClips.Add((int)WeaponEventType.SniperSwapping, clip);
        }
    }
}
