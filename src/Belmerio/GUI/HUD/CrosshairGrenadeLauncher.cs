/*
 * Animates the grenade launcher's aimed crosshair: a fixed sights sprite plus two side brackets
 * that spread apart after a shot and close back over the firing interval. Initialize builds a
 * keyframe clip of horizontal offsets scaled by the firing interval and stores it as animation 0.
 * Update steers a critical damper toward the clip's current keyframe, and Fire snaps the damper
 * straight to that keyframe. DrawAimedCrosshair moves the brackets from the damped value before
 * drawing. Initialize must run before the other calls, because it creates the sprites and the
 * clip.
 */
namespace Belmerio.GUI.HUD {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using Engine.Graphics;

	using Core;


    

	/// <summary>
	/// Represents a hud thing
	/// </summary>
	public class CrosshairGrenadeLauncher : CrosshairBase {
		/// <summary>
		/// Keyframe times are fractions of the firing interval: with an interval of 2 s, peak
		/// recoil lands at 0.2 s and the reload points at 0.4, 0.8 and 1.2 s.
		/// </summary>
		const float UNIT_PEAK_RECOIL = 0.1f;
        const float UNIT_RELOAD_POINT1 = 0.2f;
        const float UNIT_RELOAD_POINT2 = 0.4f;
		const float UNIT_RELOAD_POINT3 = 0.6f;
		/// <summary>
		/// Places the final keyframe past the end of the interval, at 1.1 times it, where the
		/// offset returns to zero.
		/// </summary>
		const float OVERLAP = 1.1f;
		const float DAMPER_SMOOTH_TIME = 0.06666667f;
			
        readonly Rectangle LEFT_SIDE_TEXTURE_REGION = new Rectangle(320, 64, 32, 64);
        /// <summary>
        /// Bracket screen regions are offsets from DEFAULT_SCREEN_X and DEFAULT_SCREEN_Y, which
        /// AnimatePosition adds; the sights region is used as given and is never moved.
        /// </summary>
        readonly Rectangle LEFT_SIDE_SCREEN_REGION = new Rectangle(-34, -32, 32, 64);

        readonly Rectangle RIGHT_SIDE_TEXTURE_REGION = new Rectangle(352, 64, 32, 64);
		readonly Rectangle RIGHT_SIDE_SCREEN_REGION = new Rectangle(2, -32, 32, 64);

        readonly Rectangle SIGHTS_TEXTURE_REGION = new Rectangle(384, 64, 64, 64);
		readonly Rectangle SIGHTS_SCREEN_REGION = new Rectangle(608, 328, 64, 64);
        
        /// <summary>
        /// Holds the bracket offset as a Vector3, of which AnimatePosition reads only X and Y.
        /// </summary>
        readonly Vector3CriticalDamper _positionDamper = new Vector3CriticalDamper(Vector3.Zero, DAMPER_SMOOTH_TIME);

        RegionedSprite _lowerLeftCornerSprite;
        RegionedSprite _lowerRightCornerSprite;
        RegionedSprite _sightsSprite;

		#region Initialize Method Implementations
        public override void Initialize(float firingInterval) {
            base.Initialize(firingInterval);

            // X offsets run 0, 48 at peak, then 32, 16, 24, 12 and back to 0, so the brackets kick
            // wide, close in, widen slightly and settle.
            global::Core.NodeAnimationClip<HudAnimationFrame> positionAnimation = new global::Core.NodeAnimationClip<HudAnimationFrame>();
            positionAnimation.Add(new HudAnimationFrame(0.0f, new Vector3(0, 0, 0), Vector3.One, 1.0f));
            positionAnimation.Add(new HudAnimationFrame(UNIT_PEAK_RECOIL * firingInterval, new Vector3(48, 0, 0), Vector3.One, UNIT_PEAK_RECOIL));
            positionAnimation.Add(new HudAnimationFrame(UNIT_RELOAD_POINT1 * firingInterval, new Vector3(32, 0, 0), Vector3.One, 0.30f));
            positionAnimation.Add(new HudAnimationFrame(UNIT_RELOAD_POINT2 * firingInterval, new Vector3(16, 0, 0), Vector3.One, 0.30f));
            positionAnimation.Add(new HudAnimationFrame(UNIT_RELOAD_POINT3 * firingInterval, new Vector3(24, 0, 0), Vector3.One, 0.30f));
			positionAnimation.Add(new HudAnimationFrame(firingInterval, new Vector3(12, 0, 0), Vector3.One, UNIT_RELOAD_POINT3));
            positionAnimation.Add(new HudAnimationFrame(OVERLAP * firingInterval, new Vector3(0, 0, 0), Vector3.One, 1.00f));
            _animations.Add(0, positionAnimation);

            _lowerLeftCornerSprite = new RegionedSprite(LEFT_SIDE_TEXTURE_REGION, LEFT_SIDE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _lowerRightCornerSprite = new RegionedSprite(RIGHT_SIDE_TEXTURE_REGION, RIGHT_SIDE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _sightsSprite = new RegionedSprite(SIGHTS_TEXTURE_REGION, SIGHTS_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }
        #endregion

        #region Public Method Implementations

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            // Following the keyframe through the damper smooths the jumps between keyframe
            // positions.
            HudAnimationFrame positionKeyframe = _animations[0].GetCurrent();
            _positionDamper.TargetValue = positionKeyframe.Position;
            _positionDamper.Update(timeElapsed);
        }

        public override void Fire() {
            base.Fire();

            HudAnimationFrame positionKeyframe = _animations[0].GetCurrent();
            // Setting CurrentValue instead of TargetValue skips the smoothing so the kick shows at
            // once; the keyframe is read after base.Fire has run.
            _positionDamper.CurrentValue = positionKeyframe.Position;
        }

        public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color) {
            // Bracket positions are recomputed on every draw from the damper's current value.
            AnimatePosition();

			_sightsSprite.Draw(spriteBatch, color);
			_lowerLeftCornerSprite.Draw(spriteBatch, color);
			_lowerRightCornerSprite.Draw(spriteBatch, color);
        }
        #endregion

        #region Implementation Details
		void AnimatePosition() {
			// The casts below truncate: a damped X of 48.7 becomes 48, placing the left bracket at
			// -34-48+DEFAULT_SCREEN_X and the right at 2+48+DEFAULT_SCREEN_X.
			Vector2 position = new Vector2(_positionDamper.CurrentValue.X, _positionDamper.CurrentValue.Y);

			// Only X of the damped position spreads the brackets: left moves left and right moves
			// right by the same amount. DEFAULT_SCREEN_Y is the vertical base; Y adds to it.
			_lowerLeftCornerSprite.screenRegion.Location = new Point(LEFT_SIDE_SCREEN_REGION.Location.X - (int)position.X + DEFAULT_SCREEN_X,
																		LEFT_SIDE_SCREEN_REGION.Location.Y + (int)position.Y + DEFAULT_SCREEN_Y);
			_lowerRightCornerSprite.screenRegion.Location = new Point(RIGHT_SIDE_SCREEN_REGION.Location.X + (int)position.X  + DEFAULT_SCREEN_X,
																		RIGHT_SIDE_SCREEN_REGION.Location.Y + (int)position.Y + DEFAULT_SCREEN_Y);
        }
        #endregion
	}
}
