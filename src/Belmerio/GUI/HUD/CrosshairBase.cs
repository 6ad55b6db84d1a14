/*
 * Holds the shared state and per-frame logic for crosshairs, and subclasses add the aimed sprite
 * and the fire animation. Update advances the fire clip while it plays, then eases the colour
 * toward the targeted or untargeted colour depending on whether the current officer has a target.
 * Draw works out opacity from the officer's state and draws the subclass's aimed crosshair with
 * the eased colour when the officer holds aim. Otherwise it draws a fixed untargeted sprite. A
 * subclass must add a Fire clip during Initialize, because Update, Draw and Fire index that key
 * directly and a missing key throws.
 */
using Core;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Belmerio.GUI.HUD
{
    public abstract class CrosshairBase
    {
        protected const int DEFAULT_SCREEN_X = 640;
        protected const int TARGETTED_SIZE = 64;
        protected const int UNTARGETTED_SIZE = 72;
        /// <summary>
        /// Set once in the static constructor to 32 pixels below the safe frame's top.
        /// </summary>
        protected static readonly int MINIMUM_SCREEN_Y;
        protected static int DEFAULT_SCREEN_Y;

        /// <summary>
        /// The static constructor runs before any instance exists, so this region is centred on
        /// CENTER_Y at 36 pixels each way.
        /// </summary>
        protected readonly Rectangle UNTARGETED_TEXTURE_REGION = new Rectangle(320, 192, 64, 64);
        /// <summary>
        /// A UNTARGETTED_SIZE (72) square centred on (DEFAULT_SCREEN_X, DEFAULT_SCREEN_Y), which is
        /// 36 pixels each way.
        /// </summary>
        protected readonly Rectangle UNTARGETED_SCREEN_REGION = new Rectangle(DEFAULT_SCREEN_X - 36, DEFAULT_SCREEN_Y - 36, UNTARGETTED_SIZE, UNTARGETTED_SIZE);

        /// <summary>
        /// Mirrors the minimum around the screen height, so a minimum of 32 on a height of 720
        /// gives 688.
        /// </summary>
        protected readonly int MAXIMUM_SCREEN_Y = GUIDimensions.HEIGHT - MINIMUM_SCREEN_Y;

        protected Dictionary<int, NodeAnimationClip<HudAnimationFrame>> _animations = new Dictionary<int, NodeAnimationClip<HudAnimationFrame>>();
        protected Color _color = Color.White;
        protected Color _targetedColor = HudManager.CROSSHAIR_TARGETED_COLOR;
        protected Color _untargetedColor = HudManager.CROSSHAIR_UNTARGETED_COLOR;
        /// <summary>
        /// Placeholder only; Initialize replaces it with a damper that starts at the untargeted
        /// colour and takes its two times from the weapon settings.
        /// </summary>
        protected Vector4DoubleDamper _colorDamper = new Vector4DoubleDamper(Vector4.Zero, Vector4.Zero, 0.0f, 0.0f);

        private static float AIMED_OPACITY;
        private static float NON_AIMED_OPACITY;
        
        private RegionedSprite _untargetedSprite;

        static CrosshairBase()
        {
            Rectangle safeFrame = GUIDimensions.SAFE_FRAME;
            MINIMUM_SCREEN_Y = safeFrame.Top + 32;      // Arbitrary.
            DEFAULT_SCREEN_Y = GUIDimensions.CENTER_Y;

            AIMED_OPACITY = 1.0f;
            // Half of full opacity when the officer is not aiming.
            NON_AIMED_OPACITY = AIMED_OPACITY * 0.5f;
        }

        public abstract void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color);

        public virtual void Initialize(float firingInterval)
        {
            _colorDamper = new Vector4DoubleDamper(_untargetedColor.ToVector4(), _untargetedColor.ToVector4(), SettingsSingleton.Instance.Weapon.crosshairColorUnTargetTime, SettingsSingleton.Instance.Weapon.crosshairColorTargetTime);
            _untargetedSprite = new RegionedSprite(UNTARGETED_TEXTURE_REGION, UNTARGETED_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
        }

        public virtual void Update(float timeElapsed)
        {
            // The clip is advanced only while it plays, so a finished shot animation holds its
            // last frame.
            if (_animations[(int)eCrosshairAnimation.Fire].IsPlaying)
            {
                _animations[(int)eCrosshairAnimation.Fire].Update(timeElapsed);
            }

            ComputeColor(timeElapsed);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            float opacity = ComputeOpacity();
            // The whole colour vector is scaled by opacity. The current fire frame then scales
            // alpha alone, e.g. 255 * 0.6 gives 153.
            Color color = new Color(_color.ToVector4() * opacity);
            HudAnimationFrame current = _animations[(int)eCrosshairAnimation.Fire].GetCurrent();
            color.A = (byte)(current.UnitOpacity * color.A);

            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

            // Decide what crosshair to show.
            if (officer.IsHoldingAim())
            {
                DrawAimedCrosshair(spriteBatch, color);
            }
            else
            {
                // The non-aimed path ignores the eased colour and the fire frame, and draws grey
                // at the computed opacity.
                DrawNonAimedCrosshair(spriteBatch, opacity);
            }
        }

        public void Play(eCrosshairAnimation animation)
        {
            // Unknown animations are skipped here, unlike in Fire and Update, which index the Fire
            // key directly.
            if (_animations.ContainsKey((int)animation))
            {
                _animations[(int)animation].Play();
            }
        }

        public virtual void Fire()
        {
            // Rewinding first restarts the swell on every shot, even if the previous one is still
            // playing.
            _animations[(int)eCrosshairAnimation.Fire].RewindToStart();
            _animations[(int)eCrosshairAnimation.Fire].Play();
        }

        protected void ComputeColor(float timeElapsed)
        {
            // Decide whether to turn the crosshair red.
            if (GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.TargetedBaseEntity == null)
            {
                // The target is reset each frame, and the damper moves the current value toward it
                // over time rather than jumping.
                _colorDamper.TargetValue = _untargetedColor.ToVector4();
            }
            else
            {
                _colorDamper.TargetValue = _targetedColor.ToVector4();
            }

            _colorDamper.Update(timeElapsed);
            _color = new Color(_colorDamper.CurrentValue);
        }

        protected float ComputeOpacity()
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            float opacity = officer.IsHoldingAim() ? AIMED_OPACITY : NON_AIMED_OPACITY;

            // Deep water or sprinting hides the crosshair completely, whatever the aim state.
            if (officer.IsInDeepWater() || officer.IsSprinting())
            {
                opacity = 0;
            }

            return opacity;
        }

        private void DrawNonAimedCrosshair(SpriteBatch spriteBatch, float opacity)
        {
            // All four channels take the same value, e.g. opacity 0.5 gives mid-grey at half
            // alpha.
            Color color = new Color(new Vector4(opacity));

            _untargetedSprite.Draw(spriteBatch, color);
        }
    }
}
