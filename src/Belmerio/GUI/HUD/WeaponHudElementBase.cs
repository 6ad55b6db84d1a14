/*
 * Base class for weapon overlays on the HUD, with one subclass for the chainsaw vambrace. The base
 * passes Fire and Update on to a crosshair, which stays null until a subclass's Initialize assigns
 * it. The base also draws an ammo number right-aligned at a given point. The subclass's Initialize
 * builds the icon sprite and the crosshair, and it must run before DrawImages. DrawImages draws
 * the icon only while the ammo counter is visible, but always draws the crosshair.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.HUD;

namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// Implements functionality to draw the animated weapon element as a 2D overlay
    /// </summary>
    public abstract class WeaponHudElementBase : IHudWeaponInterface, IHudElementInterface
    {
        #region Implementation of IHudWeaponInterface

        public abstract void Initialize(Game game, float fireInterval);

        public void Fire()
        {
            // Before Initialize has assigned the crosshair, this call and Update do nothing.
            if (_crosshair != null)
            {
                _crosshair.Fire();
            }
        }

        /// <summary>
        /// Updates the animation. This can be used to animate the weapon element
        /// </summary>
        /// <param name="timeElapsed">The time elapsed.</param>
        public virtual void Update(float timeElapsed)
        {
            if (_crosshair != null)
            {
                _crosshair.Update(timeElapsed);
            }
        }

        #endregion

        #region Property internals: AmmoCount

        protected StringBuilder _ammoText = new StringBuilder(64);

        #endregion

		#region Properties

        /// <summary>
        /// 0.75 * 128 = 96, folded at compile time into a byte.
        /// </summary>
        protected const byte SHADOW_OPACITY = (byte)(0.75f * 128.0f);

        protected const int HORIZONTAL_OFFSET = -4;
        protected static int AMMO_TEXT_Y = 0;

        /// <summary>
        /// Runs once, before the type is first used, so AMMO_TEXT_Y is always 34 pixels above the
        /// bottom of the safe frame.
        /// </summary>
        static WeaponHudElementBase()
        {
            Rectangle screenRegion = GUIDimensions.SAFE_FRAME;
            AMMO_TEXT_Y = screenRegion.Bottom - 34;
        }

        public abstract void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible);
        public abstract void DrawText(float opacity);

        protected CrosshairBase _crosshair;
        protected SpriteFont _textFont;

        protected void DrawAmmoText(Vector2 ammoTextPosition, int ammo, float unitOpacity)
        {
            // Multiplies all four channels by unitOpacity, alpha included, so 0.5 halves both the
            // color and its transparency.
            Color color = new Color(HudManager.WEAPONS_TEXT_COLOR.ToVector4() * unitOpacity);

            // Clears the shared builder so that only this call's digits are measured and drawn.
            _ammoText.Length = 0;
            _ammoText.AppendNumber(ammo);
            Vector2 dimensions = GlobalAccess.TheFontManager.Get(eFont.NumbersOnly).MeasureString(_ammoText);
            // The given position is the right edge of the text. For example, text 30 px wide at X
            // 200 starts at 170.
            ammoTextPosition.X -= dimensions.X;
            GlobalAccess.TheFontManager.DrawString(eFont.NumbersOnly, _ammoText, ammoTextPosition, color);
        }

        protected WeaponHudElementBase()
        {
            _textFont = GlobalAccess.TheFontManager.Get(eFont.NumbersOnly);
        }

        #endregion
    }
}

namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// Implements chainsaw vambrace weapon hud
    /// </summary>
    public class WeaponHudElementChainsawVambrace : WeaponHudElementBase
    {
        #region Internals

        /// <summary>
        /// A 64x64 box whose left edge is 60 px left of the safe frame's right edge and whose top
        /// is 90 px above its bottom. The texture region is a 64x64 cell at (256, 384) of the
        /// HUD_01 diffuse map.
        /// </summary>
        private static readonly Rectangle CHAINSAW_VAMBRACE_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 60, GUIDimensions.SAFE_FRAME.Bottom - 90, 64, 64);
        readonly Rectangle CHAINSAW_VAMBRACE_TEXTURE_REGION = new Rectangle(256, 384, 64, 64);
        
        private RegionedSprite _chainsawVambrace;

        #endregion

        #region Overrides of WeaponHudElementBase

        public override void Initialize(Game game, float fireInterval)
        {
            _chainsawVambrace = new RegionedSprite(CHAINSAW_VAMBRACE_TEXTURE_REGION, CHAINSAW_VAMBRACE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);

            _crosshair = new CrosshairChainsawVambrace();
            _crosshair.Initialize(fireInterval);
        }

        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
			// The icon's visibility follows the ammo counter, but the crosshair below is drawn in
			// every case.
			if (ammoCounterIsVisible)
			{
				_chainsawVambrace.Draw(spriteBatch, color);
			}
			
            _crosshair.Draw(spriteBatch);
        }

		/// <summary>
		/// This weapon draws no text.
		/// </summary>
		public override void DrawText(float opacity)
		{

		}

        #endregion
    }
}
