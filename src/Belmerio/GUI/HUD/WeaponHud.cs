/*
 * Fades the current officer's weapon images and ammo counters in and out. They are shown while the
 * officer aims, reloads or switches active weapon, and they fade out one second after the last of
 * these. The timer and opacity damper are static and shared with Show, so any caller can bring the
 * display up. Update feeds UpdateOpacity, and both draw methods use the damped opacity.
 */
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
	public class WeaponHud : IBehaviourInterface
	{
		private static float TIME_UNTIL_FADE_OUT = 1;
		private const float FADE_IN_TIME = .15f;
		private const float FADE_OUT_TIME = .5f;
		private const float MINIMUM_OPACITY_FOR_VISIBILITY = 0.01f;

		private static float _timeSinceShown;
		private static readonly FloatDoubleDamper _unitOpacityDamper = new FloatDoubleDamper(0, 0, FADE_OUT_TIME, FADE_IN_TIME);
		
		private eWeaponType _lastKnownActiveWeaponType;

		#region IBehaviourInterface
		public void Initialize(Game game)
		{
			// Records the starting weapon so the first Update does not count it as a change.
			_lastKnownActiveWeaponType = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.Active.WeaponType;
		}


		public void Update(float timeElapsed)
		{
			UpdateOpacity(timeElapsed);
		}


		public void DrawSprites(SpriteBatch spriteBatch)
		{
			IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

			Color imageColor = new Color(HudManager.WEAPONS_IMAGE_COLOR * _unitOpacityDamper.CurrentValue);
			officer.Weapons.Active.DrawImages(spriteBatch, imageColor, AmmoCounterIsVisible());
			officer.Weapons.Secondary.DrawImages(spriteBatch, imageColor, AmmoCounterIsVisible());
		}


		public void DrawGUI()
		{
			if(AmmoCounterIsVisible())
			{
				IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

				officer.Weapons.Active.DrawText(_unitOpacityDamper.CurrentValue);
				officer.Weapons.Secondary.DrawText(_unitOpacityDamper.CurrentValue);
			}
		}
		#endregion // end IBehaviourInterface

		public static void Show()
		{
			_unitOpacityDamper.TargetValue = HudManager.MAXIMUM_OPACITY;
			_timeSinceShown = 0;
		}


		private void UpdateOpacity(float timeElapsed)
		{
			IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
			eWeaponType activeWeaponType = officer.Weapons.Active.WeaponType;
			bool weaponHasChanged = (_lastKnownActiveWeaponType != activeWeaponType);
			_lastKnownActiveWeaponType = activeWeaponType;

			if(officer.IsAiming() || officer.IsReloading() || weaponHasChanged)
			{
				Show();
			}
			else
			{
				// Make an exception so that the large ammo counter will fade out soon after diving.
				if(_timeSinceShown < TIME_UNTIL_FADE_OUT && officer.IsInDeepWater()) 
				{
					_timeSinceShown = TIME_UNTIL_FADE_OUT;
				}

				// Only the lower bound has effect; the timer cannot go below 0.
				_timeSinceShown = MathHelper.Clamp(_timeSinceShown + timeElapsed, 0, float.MaxValue);

				if(_timeSinceShown >= TIME_UNTIL_FADE_OUT)
				{
					_unitOpacityDamper.TargetValue = 0;
				}
			}

			_unitOpacityDamper.Update(timeElapsed);
		}


		private bool AmmoCounterIsVisible()
		{
			// Opacities at or below 0.01 count as hidden, which hides the ammo text and passes
			// false to DrawImages.
			return (_unitOpacityDamper.CurrentValue > MINIMUM_OPACITY_FOR_VISIBILITY);
		}
	}
}
