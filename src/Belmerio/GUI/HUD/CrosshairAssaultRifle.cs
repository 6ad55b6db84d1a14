/*
 * Draws the assault rifle's aimed crosshair as a circle and a ring of points that swell outward on
 * each shot and settle back. Initialize builds a three-keyframe fire clip timed to one firing
 * interval and stores it in the base class's shared animation table. Each aimed draw reads the
 * clip's current frame and resizes and moves both sprites around the screen centre. The circle
 * takes the full scale change and the points take a fifth of it. Initialize must run before any
 * draw, since both the sprites and the clip are created there.
 */
using Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
    public class CrosshairAssaultRifle : CrosshairBase
    {
        /// <summary>
        /// Peak swell comes at this fraction of the firing interval, e.g. an interval of 0.1 s puts
        /// the largest scale at 0.02 s.
        /// </summary>
        private const float UNIT_PEAK_RECOIL = 0.2f;                                                                                    // Eyeballed.
        /// <summary>
        /// Share of the circle's growth in pixels that the points sprite receives, so the points
        /// move far less than the circle.
        /// </summary>
        private const float POINT_SPRITE_UNIT_ANIMATION_AMOUNT = 0.2f;

        private readonly Rectangle CIRCLE_SPRITE_TEXTURE_REGION = new Rectangle(224, 96, 96, 96);
        /// <summary>
        /// Offsets of -48 with a size of 96 centre the square on the origin; the screen centre
        /// constants are added when the sprite is placed.
        /// </summary>
        private readonly Rectangle CIRCLE_SPRITE_SCREEN_REGION = new Rectangle(-48, -48, 96, 96);

        private readonly Rectangle POINTS_SPRITE_TEXTURE_REGION = new Rectangle(224, 0, 96, 96);
        private readonly Rectangle POINTS_SPRITE_SCREEN_REGION = new Rectangle(-48, -48, 96, 96);

        private RegionedSprite _circleSprite;
        private RegionedSprite _pointsSprite;

        public override void Initialize(float firingInterval)
        {
            base.Initialize(firingInterval);

            // Create fire animations.
            NodeAnimationClip<HudAnimationFrame> clip = new NodeAnimationClip<HudAnimationFrame>();
            // Keyframes run from scale 1 to 1.5 and back over one firing interval, and opacity
            // dips from 0.6 to 0.1 at the peak.
            clip.Add(new HudAnimationFrame(0.0f, Vector3.Zero, new Vector3(1, 1, 1), 0.6f));
            clip.Add(new HudAnimationFrame(UNIT_PEAK_RECOIL * firingInterval, Vector3.Zero, new Vector3(1.5f, 1.5f, 1), 0.1f));
            clip.Add(new HudAnimationFrame(firingInterval, Vector3.Zero, new Vector3(1, 1, 1), 0.6f));
            _animations.Add((int)eCrosshairAnimation.Fire, clip);

            // Both sprites are cut from regions of the same Fonts01 diffuse texture.
            _circleSprite = new RegionedSprite(CIRCLE_SPRITE_TEXTURE_REGION, CIRCLE_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
            _pointsSprite = new RegionedSprite(POINTS_SPRITE_TEXTURE_REGION, POINTS_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
        }

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
        {
            // Animate position and scale.
            AnimatePositionAndScale();

            // Draw sprites.
            _circleSprite.Draw(spriteBatch, color);
            // Drawn after the circle, so the points sit on top of it.
            _pointsSprite.Draw(spriteBatch, color);
        }

        /// <summary>
        /// Example at scale 1.5: the circle grows by 0.5 * 96 = 48 px, so it shifts -24 to x 640 -
        /// 48 - 24 = 568 with width 144. The points grow by 48 * 0.2 = 9.6, so they shift
        /// (int)(-4.8) = -4 with width (int)105.6 = 105.
        /// </summary>
        private void AnimatePositionAndScale()
        {
            // Get current animation data.
            HudAnimationFrame animation = _animations[(int)eCrosshairAnimation.Fire].GetCurrent();
            Vector2 scale = new Vector2(animation.Scale.X, animation.Scale.Y);

            // Calculate circle animation.
            float horizontalDifference = (scale.X - 1) * POINTS_SPRITE_SCREEN_REGION.Width;
            // Shifting by minus half the growth keeps the enlarged sprite centred; the cast
            // truncates toward zero.
            int horizontalOffset = (int)(-horizontalDifference / 2.0f);
            float verticalDifference = (scale.Y - 1) * POINTS_SPRITE_SCREEN_REGION.Height;
            int verticalOffset = (int)(-verticalDifference / 2.0f);

            // Apply animation to the circle.
            _circleSprite.screenRegion.Location = new Point(CIRCLE_SPRITE_SCREEN_REGION.Location.X + horizontalOffset + DEFAULT_SCREEN_X, CIRCLE_SPRITE_SCREEN_REGION.Location.Y + verticalOffset + DEFAULT_SCREEN_Y);
            // Both width and height start from the 96-pixel region, which is the same size as the
            // circle's own region.
            float newScreenRegionWidth = POINTS_SPRITE_SCREEN_REGION.Width * scale.X;
            _circleSprite.screenRegion.Width = (int)newScreenRegionWidth;
            float newScreenRegionHeight = POINTS_SPRITE_SCREEN_REGION.Height * scale.Y;
            _circleSprite.screenRegion.Height = (int)newScreenRegionHeight;

            // Offset the points.
            horizontalDifference *= POINT_SPRITE_UNIT_ANIMATION_AMOUNT;
            horizontalOffset = (int)(-horizontalDifference / 2.0f);
            verticalDifference *= POINT_SPRITE_UNIT_ANIMATION_AMOUNT;
            verticalOffset = (int)(-verticalDifference / 2.0f);
            _pointsSprite.screenRegion.Location = new Point(POINTS_SPRITE_SCREEN_REGION.Location.X + horizontalOffset + DEFAULT_SCREEN_X, POINTS_SPRITE_SCREEN_REGION.Location.Y + verticalOffset + DEFAULT_SCREEN_Y);
            // The points grow by an absolute pixel amount rather than by a scale factor, so their
            // size tracks the reduced difference.
            newScreenRegionWidth = POINTS_SPRITE_SCREEN_REGION.Width + horizontalDifference;
            _pointsSprite.screenRegion.Width = (int)newScreenRegionWidth;
            newScreenRegionHeight = POINTS_SPRITE_SCREEN_REGION.Height + verticalDifference;
            _pointsSprite.screenRegion.Height = (int)newScreenRegionHeight;
        }
    }
}
