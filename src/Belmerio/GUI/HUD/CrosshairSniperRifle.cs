/*
 * Animates a sniper rifle crosshair made of a fixed circle and a vertical bar, with two horizontal
 * bars that spread sideways after a shot. Initialize builds a keyframed clip of X offsets scaled
 * by the firing interval, then creates the sprites. Update steps a position damper toward the
 * clip's current key, and drawing moves only the side bars, using the damper's X value.
 */
using Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
    public class CrosshairSniperRifle : CrosshairBase
    {
        //  UNIT - percentage
        private const float UNIT_PEAK_RECOIL = 0.12f;
        /// <summary>
        /// Reload keys sit late in the interval: with a 2 s interval the keys fall at 0, 0.24, 1.4,
        /// 1.6, 1.9, 2.0 and 2.5 s.
        /// </summary>
        private const float UNIT_RELOAD_POINT1 = 0.7f;
        private const float UNIT_RELOAD_POINT2 = 0.8f;
        private const float UNIT_RELOAD_POINT3 = 0.95f;
        private const float OVERLAP = 1.25f;

        private const float DAMPER_SMOOTH_TIME = (1 / 15.0f);

        private readonly Rectangle CIRCLE_SPRITE_TEXTURE_REGION = new Rectangle(320, 320, 64, 64);
        /// <summary>
        /// The circle and the vertical bar use absolute screen rectangles that Animate never moves;
        /// both are centred on (640, 360).
        /// </summary>
        private readonly Rectangle CIRCLE_SPRITE_SCREEN_REGION = new Rectangle(608, 328, 64, 64);

        private readonly Rectangle VERTICAL_SPRITE_TEXTURE_REGION = new Rectangle(320, 0, 32, 64);
        private readonly Rectangle VERTICAL_SPRITE_SCREEN_REGION = new Rectangle(624, 328, 32, 64);

        private readonly Rectangle LEFT_SPRITE_TEXTURE_REGION = new Rectangle(352, 0, 96, 32);
        /// <summary>
        /// The side bars are offsets from the anchor: the left bar ends at the anchor's X and the
        /// right bar starts there, and the -16 centres both vertically on it.
        /// </summary>
        private readonly Rectangle LEFT_SPRITE_SCREEN_REGION = new Rectangle(-96, -16, 96, 32);

        private readonly Rectangle RIGHT_SPRITE_TEXTURE_REGION = new Rectangle(352, 32, 96, 32);
        private readonly Rectangle RIGHT_SPRITE_SCREEN_REGION = new Rectangle(0, -16, 96, 32);

        private RegionedSprite _verticalSprite;
        private RegionedSprite _leftSprite;
        private RegionedSprite _rightSprite;
        private RegionedSprite _circleSprite;

        /// <summary>
        /// Only the damper's X is used when drawing, since every key in the clip has a Y of zero.
        /// </summary>
        private readonly Vector3CriticalDamper _positionDamper = new Vector3CriticalDamper(Vector3.Zero, DAMPER_SMOOTH_TIME);
        /****************************************
                                           Methods
        ****************************************/
        /// <summary>
        /// Initializes data related to the crosshair animation given the rate of fire
        /// </summary>
        /// <param name="firingInterval"> rate of fire </param>
        public override void Initialize(float firingInterval)
        {
            base.Initialize(firingInterval);
            //  initialize animation
            var animationClip = new NodeAnimationClip<HudAnimationFrame>();
            animationClip.Add(new HudAnimationFrame(0, new Vector3(0, 0, 0), new Vector3(1), 1.0f));
            // The bars spread 56 pixels at 12% of the interval, close to 8, flare to 56 again at
            // 95%, then settle at 8 at the full interval.
            animationClip.Add(new HudAnimationFrame(UNIT_PEAK_RECOIL * firingInterval, new Vector3(56, 0, 0), new Vector3(1), 0.3f));
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT1 * firingInterval, new Vector3(28, 0, 0), new Vector3(1), 0.3f));
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT2 * firingInterval, new Vector3(8, 0, 0), new Vector3(1), 0.3f));
            animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT3 * firingInterval, new Vector3(56, 0, 0), new Vector3(1), 0.3f));
            animationClip.Add(new HudAnimationFrame(firingInterval, new Vector3(8, 0, 0), new Vector3(1), 0.6f));
            // This last key lies past the interval by the OVERLAP factor and returns the bars to
            // rest.
            animationClip.Add(new HudAnimationFrame(OVERLAP * firingInterval, new Vector3(0, 0, 0), new Vector3(1), 1.0f));
            _animations.Add(0, animationClip);

            _verticalSprite = new RegionedSprite(VERTICAL_SPRITE_TEXTURE_REGION, VERTICAL_SPRITE_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _leftSprite = new RegionedSprite(LEFT_SPRITE_TEXTURE_REGION, LEFT_SPRITE_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _rightSprite = new RegionedSprite(RIGHT_SPRITE_TEXTURE_REGION, RIGHT_SPRITE_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _circleSprite = new RegionedSprite(CIRCLE_SPRITE_TEXTURE_REGION, CIRCLE_SPRITE_SCREEN_REGION, Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }

        public override void Update(float timeElapsed)
        {
            base.Update(timeElapsed);
            // The current key's position becomes the damper's target; the bars follow the damper's
            // value rather than the raw keyframe.
            var currentFrame = _animations[0].GetCurrent();

            _positionDamper.TargetValue = currentFrame.Position;
            _positionDamper.Update(timeElapsed);
        }

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
        {
            // Bar positions are recomputed before drawing, so they use the latest damper value.
            Animate();
            _verticalSprite.Draw(spriteBatch, color);
            _leftSprite.Draw(spriteBatch, color);
            _rightSprite.Draw(spriteBatch, color);
            _circleSprite.Draw(spriteBatch, color);
        }

        private void Animate()
        {
            var position = new Vector2(_positionDamper.CurrentValue.X, _positionDamper.CurrentValue.Y);

            // The left bar moves left and the right bar moves right by the truncated spread; at 56
            // the left bar starts at DEFAULT_SCREEN_X - 152.
            _leftSprite.screenRegion.Location = new Point(LEFT_SPRITE_SCREEN_REGION.Location.X - (int)position.X + DEFAULT_SCREEN_X,
                LEFT_SPRITE_SCREEN_REGION.Location.Y + DEFAULT_SCREEN_Y);
            _rightSprite.screenRegion.Location = new Point(RIGHT_SPRITE_SCREEN_REGION.Location.X + (int)position.X + DEFAULT_SCREEN_X,
                RIGHT_SPRITE_SCREEN_REGION.Location.Y + DEFAULT_SCREEN_Y);
        }
    }
}
