/*
 * Maps weapon events to vibration clips: the constructor builds one clip per weapon action and
 * files it under its event type cast to int, and OnEvents turns an incoming event's Type into the
 * same int key and hands it to the base class's PlayClipIfExists. GC_ForceFeedbackManager creates
 * this object in its own constructor and subscribes OnEvents to WeaponEvents.Handlers only in
 * Initialize, so the table is complete before any weapon event can arrive. The manager's Update
 * then advances whichever clip is current and sends its motor values to the gamepad, so only one
 * clip drives the motors at a time.
 */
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
            // Order here only matters if two methods register the same key. Each method otherwise
            // stands alone, and a new weapon action needs its own Add call with a fresh enum
            // value.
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
            // The key is the event's Type cast to int, so it only lines up with a clip when Type
            // carries the same integer values as the eWeaponEventType members registered below.
            PlayClipIfExists((int)weaponEventArgs.Type);
        }

        private void AddShotgunFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Four keys give a short shared punch before the 0.30 second tail-off. The rocket
            // launcher uses the same values in a separate object.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.1f, 0.35f, 0.4f));
            // By 0.15 seconds the right motor has reached 0 while the left is still at 0.25, so
            // the last 0.15 seconds are a left-only tail down to silence at 0.30.
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.25f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.ShotgunFire, clip);
        }

        private void AddShotgunReloadShell()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Right motor 0.4 fades out over 0.25 seconds as the left rises from 0 to 0.12. The
            // rocket launcher reload and the swap clip use these same values.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.ShotgunReload, clip);
        }

        private void AddSniperFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // At 0.6 seconds this is the longest weapon clip, with the right motor at full
            // strength.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.5f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.6f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.SniperRifleFire, clip);
        }

        private void AddAssaultRifleFire()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // It lasts only 0.09 seconds, so repeated fire events retrigger it before it finishes.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.5f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.09f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.AssaultRifleFire, clip);
        }

        private void AddAssaultRifleReloadClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Both motors meet at 0.3 at 0.25 seconds. The right is then cut to 0 by 0.30, and the
            // left follows by 0.40, so the reload ends on a short left-only fade.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.3f, 0.3f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.40f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.AssaultRifleReload, clip);
        }

        private void AddPlasmaPistolFireAlphaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Alpha and Beta differ only in length, 0.12 against 0.18 seconds, each starting with
            // the right motor at full strength and the left silent.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.PlasmaPistolFireAlphaPower, clip);
        }

        private void AddPlasmaPistolFireBetaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.PlasmaPistolFireBetaPower, clip);
        }

        private void AddPlasmaPistolFireOmegaPower()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Charging repeats these exact values, so the two feel the same unless one is changed.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.7f));
            // Left rises from 0.2 to its peak of 0.3 at 0.08 seconds while the right drops from
            // 0.7 to 0.5. The right then hits 0 at 0.12, and the left trails to 0 at 0.20.
            clip.Add(new ForceFeedbackAnimationFrame(0.08f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.20f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.PlasmaPistolFireOmegaPower, clip);
        }

        private void AddPlasmaPistolCharging()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.2f, 0.7f));
            clip.Add(new ForceFeedbackAnimationFrame(0.08f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 0.2f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.20f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.PlasmaPistolCharge, clip);
        }

        private void AddPlasmaRifleFireBolt()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Its opening of 0.8 and 1.0 is the strongest of all the weapon clips across both
            // motors. It drops to silence in 0.18 seconds, the same length as the Beta pistol
            // shot.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.8f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.PlasmaRifleFire, clip);
        }

        private void AddRocketLauncherFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.1f, 0.35f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.25f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.RocketLauncherFire, clip);
        }

        private void AddRocketLauncherReload()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // The values match the shotgun reload, but this is a separate instance, so the two can
            // be changed independently.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.RocketLauncherReload, clip);
        }

        private void AddGrenadeLauncherFiring()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Only the left motor is used, fading from 0.4 over 0.30 seconds.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.4f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.GrenadeLauncherFire, clip);        
        }

        private void AddHandGrenadeThrow()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // The throw and the land mine drop share the 0.11-second length and the 0.9
            // right-motor start. Only the drop adds 0.3 on the left.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.11f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.HandGrenadeThrow, clip);
        }

        private void AddLandMineDrop()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.3f, 0.9f));
            clip.Add(new ForceFeedbackAnimationFrame(0.11f, 0.0f, 0.0f));
            _animationClips.Add((int)eWeaponEventType.LandMineDrop, clip);
        }

        private void AddWeaponSwapping()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // One clip instance is shared by every weapon-swapping key, so changing it changes all
            // nine.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.12f, 0.0f));
            // Because the same object sits under every swap key, replaying it through the
            // manager's PlayAnimationClip rewinds that one instance. A swap that arrives while
            // another swap is still vibrating therefore restarts it from 0 instead of layering a
            // second copy.
            _animationClips.Add((int)eWeaponEventType.AssaultRifleSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.GrenadeLauncherSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.HandGrenadeSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.LandMineSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.PlasmaPistolSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.PlasmaRifleSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.RocketLauncherSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.ShotgunSwapTo, clip);
            _animationClips.Add((int)eWeaponEventType.SniperRifleSwapTo, clip);
        }
    }
}
