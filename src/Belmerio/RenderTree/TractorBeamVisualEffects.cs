/*
 * Turns tractor beam events into visuals. Each event goes through both a model switch and a
 * lighting switch. A matched type queues its particle effect at the event position with zero
 * velocity on the shared VisualEffectsManager. It also spawns a temporary light there using the
 * held-grenade explosion flash settings. Types that neither switch lists do nothing.
 */
using Belmerio.Core;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.RenderTree
{
	public class TractorBeamVisualEffects
	{
		private readonly VisualEffectsManager _visualEffectsManager;

		public TractorBeamVisualEffects(VisualEffectsManager visualEffectsManager)
		{
			_visualEffectsManager = visualEffectsManager;
		}

		public void OnEvents(object sender, TractorBeamEventArgs tractorBeamEventArgs)
		{
			// Both handlers run for every event; each returns early on types it does not list.
			OnModellingEvents(tractorBeamEventArgs);
			OnLightingEvents(tractorBeamEventArgs);
		}

		private void OnModellingEvents(TractorBeamEventArgs tractorBeamEventArgs)
		{
			FlashSettings settings;
			eVisualEffect effect;

			switch(tractorBeamEventArgs.Type)
			{
				case eTractorBeamEventType.PasteModel:
				// WiggleModel falls through and reuses PasteModel's effect.
				case eTractorBeamEventType.WiggleModel:
					settings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
					effect = eVisualEffect.TractorBeamPasteModel01;
					break;
				case eTractorBeamEventType.CutModel:
					settings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
					effect = eVisualEffect.TractorBeamCutModel01;
					break;
				default:
					//no effect/flash associated with this event
					return;
			}

			CreateVisualEffect(tractorBeamEventArgs, settings, effect);
		}

		private void OnLightingEvents(TractorBeamEventArgs tractorBeamEventArgs)
		{
			FlashSettings settings;
			eVisualEffect effect;

			switch(tractorBeamEventArgs.Type)
			{
				case eTractorBeamEventType.PasteLight:
					settings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
					effect = eVisualEffect.TractorBeamPasteLight01;
					break;
				case eTractorBeamEventType.CutLight:
					settings = SettingsSingleton.Instance.Weapon.heldGrenade.explosionFlash;
					effect = eVisualEffect.TractorBeamCutLight01;
					break;
				default:
					//no flash associated with this event
					return;
			}

			CreateVisualEffect(tractorBeamEventArgs, settings, effect);
		}

		/// <summary>
		/// The effect is only queued, so its instance is created on the manager's next Update. The
		/// light goes into the ring buffer at once.
		/// </summary>
		private void CreateVisualEffect(TractorBeamEventArgs tractorBeamEventArgs, FlashSettings flashSettings, eVisualEffect effect)
		{
			//queue visual effect
			_visualEffectsManager.QueueEffect(effect, tractorBeamEventArgs.Position, Vector3.Zero);

			//and spawn a temporary light at the flare location
			_visualEffectsManager.InstantiateTemporaryLight(tractorBeamEventArgs.Position, flashSettings);
		}
	}
}
