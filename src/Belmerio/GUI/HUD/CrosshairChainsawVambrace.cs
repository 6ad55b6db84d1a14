/*
 * Draws a crosshair made of a circle and a centre point, where the circle pulses once per firing
 * interval. A keyframed animation scales the circle while the point stays fixed at the default
 * crosshair position. Initialize must run before drawing, since it builds the animation and both
 * sprites. Each DrawAimedCrosshair reads the current frame, recomputes the circle's screen
 * rectangle so it grows about the same centre, then draws both sprites in the given colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.HUD
{
    public class CrosshairChainsawVambrace : CrosshairBase
    {
        #region constants

        private const float POINT_SPRITE_OPACITY = 0.65f;

        /// <summary>
        /// These are fractions of the firing interval at which the middle keyframes fall.
        /// </summary>
        private const float UNIT_ANIM_PROGRESS_POINT_1 = 0.2f;
        private const float UNIT_ANIM_PROGRESS_POINT_2 = 0.25f;
        private const float UNIT_ANIM_PROGRESS_POINT_3 = 0.5f;

        #endregion

        #region private members

        private readonly Rectangle CIRCLE_SPRITE_TEXTURE_REGION = new Rectangle(320, 64, 64, 64);
        /// <summary>
        /// The rectangle is centred on the origin, so adding the default screen position centres
        /// the sprite on it.
        /// </summary>
        private readonly Rectangle CIRCLE_SPRITE_SCREEN_REGION = new Rectangle(-(64 / 2), -(64 / 2), 64, 64);

        private readonly Rectangle POINT_SPRITE_TEXTURE_REGION = new Rectangle(384, 64, 64, 64);
        private readonly Rectangle POINT_SPRITE_SCREEN_REGION = new Rectangle(-(64 / 2), -(64 / 2), 64, 64);

        private RegionedSprite _circleSprite;
        private RegionedSprite _pointSprite;

        #endregion

        #region public methods

        public override void Initialize(float firingInterval)
        {
            base.Initialize(firingInterval);

            var animation = new NodeAnimationClip<HudAnimationFrame>();

            // With a firing interval of 1, the scale goes from 1 at time 0 to 1.5 at 0.2, holds to
            // 0.25, shrinks to 0.5 at 0.5 and returns to 1 at 1.0.
            animation.Add(new HudAnimationFrame(0.0f, Vector3.Zero, new Vector3(1.0f, 1.0f, 1.0f), 0.5f));
            animation.Add(new HudAnimationFrame(UNIT_ANIM_PROGRESS_POINT_1 * firingInterval, Vector3.Zero, new Vector3(1.5f, 1.5f, 1.0f), 1.0f));
            animation.Add(new HudAnimationFrame(UNIT_ANIM_PROGRESS_POINT_2 * firingInterval, Vector3.Zero, new Vector3(1.5f, 1.5f, 1.0f), 0.0f));
            animation.Add(new HudAnimationFrame(UNIT_ANIM_PROGRESS_POINT_3 * firingInterval, Vector3.Zero, new Vector3(0.5f, 0.5f, 1.0f), 0.0f));
            animation.Add(new HudAnimationFrame(firingInterval, Vector3.Zero, new Vector3(1.0f, 1.0f, 1.0f), 0.5f));

            // Stored under key 0, which AnimatePositionAndScale reads.
            _animations.Add(0, animation);

            _circleSprite = new RegionedSprite(CIRCLE_SPRITE_TEXTURE_REGION, CIRCLE_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _pointSprite = new RegionedSprite(POINT_SPRITE_TEXTURE_REGION, POINT_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
        {
            AnimatePositionAndScale();

            _circleSprite.Draw(spriteBatch, color);
            _pointSprite.Draw(spriteBatch, color);
        }

        #endregion
        #region private methods

        // other stuff happens in CrosshairBase

        private void AnimatePositionAndScale()
        {
            var currentFrame = _animations[0].GetCurrent();

            var scale = new Vector2(currentFrame.Scale.X, currentFrame.Scale.Y);

            // _circleSprite and _pointSprite have the same size

            var spriteWidth = POINT_SPRITE_SCREEN_REGION.Width;
            // Shifting left and up by half the growth keeps the centre fixed. For example, scale
            // 1.5 on 64 pixels grows by 32, so X becomes -32 - 16 plus the default X, and the
            // width becomes 96.
            var widthGrowth = (scale.X - 1) * spriteWidth;
            var gripDistanceLeftOfCenter = (int)(-widthGrowth / 2);

            var spriteHeight = POINT_SPRITE_SCREEN_REGION.Height;
            var heightGrowth = (scale.Y - 1) * spriteHeight;
            var gripDistanceAboveCenter = (int)(-heightGrowth / 2);

            _circleSprite.screenRegion.Location = new Point(CIRCLE_SPRITE_SCREEN_REGION.Location.X + gripDistanceLeftOfCenter + CrosshairBase.DEFAULT_SCREEN_X,
                                                            CIRCLE_SPRITE_SCREEN_REGION.Location.Y + gripDistanceAboveCenter + CrosshairBase.DEFAULT_SCREEN_Y);

            // The point is never scaled; it only gets the default offset.
            _pointSprite.screenRegion.Location = new Point(POINT_SPRITE_SCREEN_REGION.Location.X + CrosshairBase.DEFAULT_SCREEN_X,
                                                           POINT_SPRITE_SCREEN_REGION.Location.Y + CrosshairBase.DEFAULT_SCREEN_Y);

            var circleW = CIRCLE_SPRITE_SCREEN_REGION.Width * scale.X;
            // Width and height are truncated to whole pixels.
            _circleSprite.screenRegion.Width = (int)circleW;
            var circleH = CIRCLE_SPRITE_SCREEN_REGION.Height * scale.Y;
            _circleSprite.screenRegion.Height = (int)circleH;
        }

        #endregion
    }
}
