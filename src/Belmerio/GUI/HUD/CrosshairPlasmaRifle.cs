/*
 * Draws a plasma rifle crosshair from two sprites cut from the HUD_01 diffuse map: a fixed circle
 * and a bright sprite whose size pulses. Initialize must run before any drawing. It registers a
 * keyframe clip timed as fractions of the firing interval, and it creates both sprites. On each
 * draw the clip's current frame is sampled, and the bright sprite is resized about its centre. The
 * circle is then drawn in white faded by the base opacity, and the bright sprite is drawn in the
 * caller's color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.HUD
{
    public class CrosshairPlasmaRifle : CrosshairBase
    {
        #region Vars

        /// <summary>
        /// Texture regions index into the diffuse map of meta material HUD_01; screen regions are
        /// in pixels.
        /// </summary>
        private readonly Rectangle CIRCLE_SPRITE_TEXTURE_REGION = new Rectangle(320, 192, 64, 64);
        /// <summary>
        /// An absolute screen rectangle, unlike the bright sprite's region, which is offset by the
        /// default screen position.
        /// </summary>
        private readonly Rectangle CIRCLE_SPRITE_SCREEN_REGION = new Rectangle(608, 328, 64, 64);

        private readonly Rectangle BRIGHT_SPRITE_TEXTURE_REGION = new Rectangle(224, 192, 96, 96);
        /// <summary>
        /// Centred on the origin (from -48 to +48), so AnimatePositionAndScale can scale it about
        /// its middle and then move it by DEFAULT_SCREEN_X and DEFAULT_SCREEN_Y.
        /// </summary>
        private readonly Rectangle BRIGHT_SPRITE_SCREEN_REGION = new Rectangle(-48, -48, 96, 96);

        /// <summary>
        /// Keyframe times are fractions of the firing interval, so the pulse always fits one shot.
        /// For example, a 0.5 s interval puts keys at 0, 0.1, 0.125, 0.3 and 0.5 s.
        /// </summary>
        private const float UNIT_ANIM_PROGRESS_POINT_1 = 0.2f;
        private const float UNIT_ANIM_PROGRESS_POINT_2 = 0.25f;
        private const float UNIT_ANIM_PROGRESS_POINT_3 = 0.6f;
        
        private RegionedSprite _brightSprite;
        private RegionedSprite _circleSprite;

        #endregion

        #region Initialization

        public override void Initialize(float firingInterval)
        {
            base.Initialize(firingInterval);

            // Add Animations
            NodeAnimationClip<HudAnimationFrame> shootingAnimation = 
                new NodeAnimationClip<HudAnimationFrame>();

            shootingAnimation.Add(new HudAnimationFrame(
                0.0f,
                Vector3.Zero,
                new Vector3(1.0f),
                1.0f));

            // The scale grows to 1.1 by 20% of the interval and holds until 25%. It eases back to
            // 1.0 by 60% and stays there until the interval ends.
            shootingAnimation.Add(new HudAnimationFrame(
                UNIT_ANIM_PROGRESS_POINT_1 * firingInterval,
                Vector3.Zero,
                new Vector3(1.1f),
                1.0f));

            shootingAnimation.Add(new HudAnimationFrame(
                UNIT_ANIM_PROGRESS_POINT_2 * firingInterval,
                Vector3.Zero,
                new Vector3(1.1f),
                1.0f));

            shootingAnimation.Add(new HudAnimationFrame(
                UNIT_ANIM_PROGRESS_POINT_3 * firingInterval,
                Vector3.Zero,
                new Vector3(1.0f),
                1.0f));

            shootingAnimation.Add(new HudAnimationFrame(
                firingInterval,
                Vector3.Zero,
                new Vector3(1.0f),
                1.0f));

            // Stored under key 0, which is the only key AnimatePositionAndScale reads.
            _animations.Add(0, shootingAnimation);

            _circleSprite = new RegionedSprite(
                CIRCLE_SPRITE_TEXTURE_REGION,
                CIRCLE_SPRITE_SCREEN_REGION,
                MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);

            _brightSprite = new RegionedSprite(
                BRIGHT_SPRITE_TEXTURE_REGION,
                BRIGHT_SPRITE_SCREEN_REGION,
                MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }
        #endregion

        #region Drawing

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
        {
            // Runs before drawing so the bright sprite's rectangle matches this frame of the clip.
            AnimatePositionAndScale();

            float translucency = ComputeOpacity();
            // All four channels are scaled, so RGB fades together with alpha. An opacity of 0.5
            // gives (0.5, 0.5, 0.5, 0.5).
            Color crossHairColor = new Color(Color.White.ToVector4() * translucency);

            _circleSprite.Draw(spriteBatch, crossHairColor);
            _brightSprite.Draw(spriteBatch, color);
        }
        #endregion

        #region Animation

        private void AnimatePositionAndScale()
        {
            var frame = _animations[0].GetCurrent();

            Vector2 scale = new Vector2(frame.Scale.X, frame.Scale.Y);

            // Half of the extra size is subtracted from the location so the scaled sprite stays
            // centred. At scale 1.1, the extra size is 0.1 × 96 = 9.6, and the cast truncates -4.8
            // to -4.
            float offsetScaleX = (scale.X - 1f) * BRIGHT_SPRITE_SCREEN_REGION.Width;
            int offsetX = (int)(-offsetScaleX / 2f);

            float offsetScaleY = (scale.Y - 1f) * BRIGHT_SPRITE_SCREEN_REGION.Height;
            int offsetY = (int)(-offsetScaleY / 2f);

            _brightSprite.screenRegion.Location = new Point(
                BRIGHT_SPRITE_SCREEN_REGION.Location.X + offsetX + DEFAULT_SCREEN_X,
                BRIGHT_SPRITE_SCREEN_REGION.Location.Y + offsetY + DEFAULT_SCREEN_Y);

            // The size is truncated as well: 96 × 1.1 = 105.6 becomes 105. Together with the -4
            // offset, the sprite spans X from -52 to 53 around the default position.
            float width = BRIGHT_SPRITE_SCREEN_REGION.Width*scale.X;
            _brightSprite.screenRegion.Width = (int)width;
            float height = BRIGHT_SPRITE_SCREEN_REGION.Height * scale.Y;
            _brightSprite.screenRegion.Height = (int)height;
        }
        #endregion
    }
}
