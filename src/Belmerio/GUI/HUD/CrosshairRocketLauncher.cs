/*
 * Animates a rocket launcher crosshair made of four corner sprites that spread diagonally after a
 * shot and draw back in over the firing interval, plus a sight that does not move. Initialize
 * builds a keyframed clip of offsets scaled by the firing interval, then creates the sprites. It
 * must run before the other methods, because they read the clip and the sprites. Update gives the
 * clip's current offset to a position damper as its target, while Fire writes that offset straight
 * into the damper's current value. Drawing then places the corners from the damper's current
 * value.
 */
using Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
    public class CrosshairRocketLauncher : CrosshairBase
    {
        //  UNIT - percentage
        private const float UNIT_PEAK_RECOIL = 0.1f;
        /// <summary>
        /// Key times below are fractions of firingInterval; with an interval of 1 s the keys fall
        /// at 0, 0.1, 0.2, 0.4, 0.6, 1.0 and 1.1 s.
        /// </summary>
        private const float UNIT_RELOAD_POINT1 = 0.2f;
        private const float UNIT_RELOAD_POINT2 = 0.4f;
        private const float UNIT_RELOAD_POINT3 = 0.6f;
        /// <summary>
        /// Above 1, so the clip's last key, which returns the offset to zero, lies past the firing
        /// interval itself.
        /// </summary>
        private const float OVERLAP = 1.1f;

        private const float DAMPER_SMOOTH_TIME = (1 / 15.0f);

        private readonly Rectangle UPPER_LEFT_CORNER_TEXTURE_REGION = new Rectangle(320, 128, 32, 32);
        /// <summary>
        /// Corner screen regions are offsets from the anchor; X is shifted by DEFAULT_SCREEN_X and
        /// Y by DEFAULT_SCREEN_Y when positioned.
        /// </summary>
        private readonly Rectangle UPPER_LEFT_CORNER_SCREEN_REGION = new Rectangle(-40, -34, 32, 32);
        private readonly Rectangle UPPER_RIGHT_CORNER_TEXTURE_REGION = new Rectangle(352, 128, 32, 32);
        private readonly Rectangle UPPER_RIGHT_CORNER_SCREEN_REGION = new Rectangle(8, -34, 32, 32);
        private readonly Rectangle LOWER_LEFT_CORNER_TEXTURE_REGION = new Rectangle(320, 160, 32, 32);
        private readonly Rectangle LOWER_LEFT_CORNER_SCREEN_REGION = new Rectangle(-40, 2, 32, 32);
        private readonly Rectangle LOWER_RIGHT_CORNER_TEXTURE_REGION = new Rectangle(352, 160, 32, 32);
        private readonly Rectangle LOWER_RIGHT_CORNER_SCREEN_REGION = new Rectangle(8, 2, 32, 32);
        /// <summary>
        /// The sights rectangle is an absolute screen position, not an anchor offset like the
        /// corners, and AnimatePosition leaves it alone; 608 + 32 and 328 + 32 centre it on (640,
        /// 360).
        /// </summary>
        private readonly Rectangle SIGHTS_TEXTURE_REGION = new Rectangle(384, 128, 64, 64);
        private readonly Rectangle SIGHTS_SCREEN_REGION = new Rectangle(608, 328, 64, 64);

        private RegionedSprite _upperLeftCornerSprite;
        private RegionedSprite _upperRightCornerSprite;
        private RegionedSprite _lowerLeftCornerSprite;
        private RegionedSprite _lowerRightCornerSprite;
        private RegionedSprite _sightsSprite;

        private readonly Vector3CriticalDamper _positionDamper = new Vector3CriticalDamper(Vector3.Zero, DAMPER_SMOOTH_TIME);
        /****************************************
                                           Methods
        ****************************************/
        public override void Initialize(float firingInterval)
        {
            base.Initialize(firingInterval);
            //  initialize animation
            var animationClip = new NodeAnimationClip<HudAnimationFrame>();
            animationClip.Add(new HudAnimationFrame(0, new Vector3(0, 0, 0), Vector3.One, 1.0f));
            // Peak spread: at 10% of the interval each corner is pushed 48 pixels out on both
            // axes; X and Y stay equal in every key, so the corners move diagonally.
            animationClip.Add(new HudAnimationFrame(UNIT_PEAK_RECOIL * firingInterval, new Vector3(48, 48, 0), Vector3.One, UNIT_PEAK_RECOIL));
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT1 * firingInterval, new Vector3(32, 32, 0), Vector3.One, 0.3f));
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT2 * firingInterval, new Vector3(16, 16, 0), Vector3.One, 0.3f));
            // The offset dips to 16, rises to 24, then falls to 12 at the full interval, giving a
            // second small pulse during reload.
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT3 * firingInterval, new Vector3(24, 24, 0), Vector3.One, 0.3f));
            animationClip.Add(new HudAnimationFrame(firingInterval, new Vector3(12, 12, 0), Vector3.One, UNIT_RELOAD_POINT3));
            animationClip.Add(new HudAnimationFrame(OVERLAP * firingInterval, new Vector3(0, 0, 0), Vector3.One, 1.0f));
            _animations.Add(0, animationClip);

            _upperLeftCornerSprite = new RegionedSprite(UPPER_LEFT_CORNER_TEXTURE_REGION, UPPER_LEFT_CORNER_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _upperRightCornerSprite = new RegionedSprite(UPPER_RIGHT_CORNER_TEXTURE_REGION, UPPER_RIGHT_CORNER_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _lowerLeftCornerSprite = new RegionedSprite(LOWER_LEFT_CORNER_TEXTURE_REGION, LOWER_LEFT_CORNER_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _lowerRightCornerSprite = new RegionedSprite(LOWER_RIGHT_CORNER_TEXTURE_REGION, LOWER_RIGHT_CORNER_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _sightsSprite = new RegionedSprite(SIGHTS_TEXTURE_REGION, SIGHTS_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }

        public override void Update(float timeElapsed)
        {
            base.Update(timeElapsed);
            var currentFrame = _animations[0].GetCurrent();

            // The current key's position becomes the damper's target, and the damper is stepped by
            // the same elapsed time; drawing reads the damper's value, not the frame.
            _positionDamper.TargetValue = currentFrame.Position;
            _positionDamper.Update(timeElapsed);
        }

        public override void Fire()
        {
            base.Fire();
            var currentFrame = _animations[0].GetCurrent();
            // Writing CurrentValue rather than TargetValue puts the spread straight at the clip's
            // current position when firing, without waiting on the damper.
            _positionDamper.CurrentValue = currentFrame.Position;
        }

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
        {
            AnimatePosition();
            _upperLeftCornerSprite.Draw(spriteBatch, color);
            _upperRightCornerSprite.Draw(spriteBatch, color);
            _lowerLeftCornerSprite.Draw(spriteBatch, color);
            _lowerRightCornerSprite.Draw(spriteBatch, color);
            _sightsSprite.Draw(spriteBatch, color);
        }

        private void AnimatePosition()
        {
            // Only X and Y of the damper value are used, and the int casts below truncate them, so
            // 12.7 becomes 12.
            var position = new Vector2(_positionDamper.CurrentValue.X, _positionDamper.CurrentValue.Y);

            // Each corner is its base offset plus the anchor, pushed away from centre by the
            // spread: left corners subtract X and upper corners subtract Y. At a spread of 48, the
            // upper-left corner sits at DEFAULT_SCREEN_X - 88, DEFAULT_SCREEN_Y - 82.
            _upperLeftCornerSprite.screenRegion.Location = new Point(UPPER_LEFT_CORNER_SCREEN_REGION.Location.X - (int)position.X + DEFAULT_SCREEN_X,
                UPPER_LEFT_CORNER_SCREEN_REGION.Location.Y - (int)position.Y + DEFAULT_SCREEN_Y);
            _upperRightCornerSprite.screenRegion.Location = new Point(UPPER_RIGHT_CORNER_SCREEN_REGION.Location.X + (int)position.X + DEFAULT_SCREEN_X,
                UPPER_RIGHT_CORNER_SCREEN_REGION.Location.Y - (int)position.Y + DEFAULT_SCREEN_Y);
            // Lower corners add Y, so at zero spread the lower pair starts 2 pixels below the
            // anchor while the upper pair ends 2 pixels above it (-34 + 32).
            _lowerLeftCornerSprite.screenRegion.Location = new Point(LOWER_LEFT_CORNER_SCREEN_REGION.Location.X - (int)position.X + DEFAULT_SCREEN_X,
                LOWER_LEFT_CORNER_SCREEN_REGION.Location.Y + (int)position.Y + DEFAULT_SCREEN_Y);
            _lowerRightCornerSprite.screenRegion.Location = new Point(LOWER_RIGHT_CORNER_SCREEN_REGION.Location.X + (int)position.X + DEFAULT_SCREEN_X,
                LOWER_RIGHT_CORNER_SCREEN_REGION.Location.Y + (int)position.Y + DEFAULT_SCREEN_Y);
        }
    }
}
