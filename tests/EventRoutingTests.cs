/*
 * Posts events through the static WeaponEvents, KineticEnergyEvents, HealthEvents and
 * CinematicEvents channels and checks that force feedback, visual effects and the pickup manager
 * act on the event type posted. Each test attaches its listeners to the shared static handler
 * lists and detaches them in a finally block, so a failing assertion does not leave a listener
 * hearing later tests' posts. Private state with no public reader, such as the particle queue and
 * the light ring buffer, is read through reflection by field name, so renaming those fields breaks
 * these tests at run time, not at compile time. The tests also set GlobalAccess singletons that
 * the code under test reads, clearing some of them afterward.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BEPUphysics;
using Belmerio.Core;
using Belmerio.Engine.ForceFeedback;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.Gameplay;
using Belmerio.RenderTree;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Xunit;

namespace Belmerio.Tests
{
	/// <summary>
	/// What a poster posts is what its listeners act on: each listener family hears the event type
	/// the weapons, projectiles and creatures post.
	/// </summary>
	public class EventRoutingTests
	{
		class WeaponPad : WeaponForceFeedback
		{
			public WeaponPad() : base(new GC_ForceFeedbackManager(null)) { }
			/// <summary>
			/// Reads the clip at the event type's numeric value, so the clip array must follow the
			/// enum's order; ShotgunFire, for example, is found at index
			/// (int)eWeaponEventType.ShotgunFire.
			/// </summary>
			public bool Plays(eWeaponEventType type) { return _animationClips[(int)type].IsPlaying; }
		}

		class KineticPad : KineticEnergyForceFeedback
		{
			public KineticPad() : base(new GC_ForceFeedbackManager(null)) { }
			public bool Plays(eKineticEnergyEventType type) { return _animationClips[(int)type].IsPlaying; }
		}

		[Fact]
		public void ForceFeedbackPlaysTheClipOfTheGunfireAndExplosionPosted()
		{
			var weaponPad = new WeaponPad();
			var kineticPad = new KineticPad();
			// Kept in locals so the finally removes the same handlers that were added; the handler
			// lists are static and outlive this test.
			WeaponEventHandler weaponHandler = weaponPad.OnEvents;
			KineticEnergyEventHandler kineticHandler = kineticPad.OnEvents;
			WeaponEvents.Handlers += weaponHandler;
			KineticEnergyEvents.Handlers += kineticHandler;
			try
			{
				var weaponArgs = new WeaponEventArgs();
				weaponArgs.Setup(eWeaponEventType.ShotgunFire, Vector3.Zero);
				WeaponEvents.Post(this, weaponArgs);
				Assert.True(weaponPad.Plays(eWeaponEventType.ShotgunFire));

				var kineticArgs = new KineticEnergyEventArgs();
				kineticArgs.Setup(eKineticEnergyEventType.GrenadeLauncherRoundExplosion, Vector3.Zero);
				KineticEnergyEvents.Post(this, kineticArgs);
				Assert.True(kineticPad.Plays(eKineticEnergyEventType.GrenadeLauncherRoundExplosion));
			}
			finally
			{
				WeaponEvents.Handlers -= weaponHandler;
				KineticEnergyEvents.Handlers -= kineticHandler;
			}
		}

		[Fact]
		public void KineticVisualEffectsQueueTheEffectOfTheEventPosted()
		{
			var manager = new VisualEffectsManager();
			var effects = new KineticEnergyVisualEffects(manager);
			KineticEnergyEventHandler handler = effects.OnEvents;
			KineticEnergyEvents.Handlers += handler;
			try
			{
				var args = new KineticEnergyEventArgs();
				// Posted by an echinod as it dies, and by a creature an echinod's melee hits.
				args.Setup(eKineticEnergyEventType.EchinodDeathExplosion, new Vector3(1, 2, 3));
				KineticEnergyEvents.Post(this, args);
				// Setup on the same args object overwrites the first event's type and position, so
				// the first effect must already be in the queue when this post arrives, as the
				// later queue[0] check requires.
				args.Setup(eKineticEnergyEventType.ImpactFromEchinodMelee, new Vector3(1, 2, 3));
				KineticEnergyEvents.Post(this, args);
			}
			finally
			{
				KineticEnergyEvents.Handlers -= handler;
			}

			// Queue entries are expected in post order: the death explosion at index 0, then the
			// acid impact at index 1.
			var queue = (ParticleEffectSetupData[])typeof(VisualEffectsManager)
				.GetField("_particleEffectQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
			Assert.Equal(eVisualEffect.ExplosionMacropusEchinodDeath01, queue[0].VisualEffect);
			Assert.Equal(new Vector3(1, 2, 3), queue[0].Position);
			Assert.Equal(eVisualEffect.ImpactMacropusEchinodAcid01, queue[1].VisualEffect);

			// The rocket launcher's shot lights its muzzle flash.
			GlobalAccess.TheCamera = new Belmerio.Editor.EditorCamera(null);
			var weaponArgs = new WeaponEventArgs();
			weaponArgs.Setup(eWeaponEventType.RocketLauncherFire, Vector3.Zero);
			new WeaponVisualEffects(manager).OnEvents(this, weaponArgs);
			GlobalAccess.TheCamera = null;
			object lights = typeof(VisualEffectsManager).GetField("_temporaryLightsRingBuffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
			// One rocket shot is expected to leave the ring buffer's next index at 1; the boxed
			// int that GetValue returns compares equal to 1 through object equality.
			Assert.Equal(1, typeof(LightRingBuffer).GetField("_nextIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lights));
		}
	
		[Fact]
		public void PickupsSpawnWhereACreatureDiesAndWhereAConversationGivesAnItem()
		{
			GlobalAccess.ThePhysicsSpace = new Space();
			GlobalAccess.TheVisualEffectsManager = new VisualEffectsManager();
			PickupSettings tables = SettingsSingleton.Instance.Pickups;
			// Only the urchin tables hold entries: one amount entry keyed 2 and one type, Ammo,
			// which the first assertion pairs with two spawns from a single urchin death. The
			// other creature tables share one empty dictionary for amounts and one for types.
			tables.UrchinAmounts = new Dictionary<int, int> { { 2, 1 } };
			tables.UrchinTypes = new Dictionary<string, int> { { "Ammo", 1 } };
			tables.AlphaUrchinAmounts = tables.EchinodAmounts = tables.AlphaEchinodAmounts = tables.DestroyedNestAmounts = new Dictionary<int, int>();
			tables.AlphaUrchinTypes = tables.EchinodTypes = tables.AlphaEchinodTypes = tables.DestroyedNestTypes = new Dictionary<string, int>();

			var pickups = new PickupManager();
			pickups.Initialize();
			int spawned = 0;
			// Counts only SpawnPickup posts sent by this manager, so interact events from other
			// senders leave the count unchanged.
			InteractEventHandler counter = (sender, e) => { if (sender == pickups && e.EventType == eInteractEventType.SpawnPickup) spawned++; };
			InteractEvents.Handlers += counter;
			try
			{
				// A creature posts its death; the conversation submode posts its stop with the item given.
				var death = new HealthEventArgs();
				death.Setup(eHealthEventType.MacropusUrchinDeath, eDamageType.IMC_AssaultRifleBullet, new Vector3(10, 1, 10));
				HealthEvents.Post(this, death);
				Assert.Equal(2, spawned);

				var stop = new CinematicEventArgs();
				// A conversation stop carrying a drop type adds one pickup at the stop's position,
				// taking the count from 2 to 3.
				stop.Setup(eCinematicEventType.StopCutscene, new Vector3(20, 1, 20), eDropType.WeaponShotgun);
				CinematicEvents.Post(this, stop);
				Assert.Equal(3, spawned);

				// With an empty secondary, the officer takes a mine or grenade pickup he walks over once.
				var entities = new GC_EntityManager(null);
				GlobalAccess.TheEntityManager = entities;
				GlobalAccess.TheEventLogger = StubbedLibraryTests.Fake.Of<IEventLoggerInterface>();
				entities.Populate(new HumanoidsMetadata { OfficerStartingPosition = new Vector3(40, 1, 40) }, new CreaturesMetadata(), new ObjectsMetadata());
				IOfficerWeaponsInterface weapons = entities.DeployedTeam.CurrentOfficer.Weapons;
				foreach (eDropType drop in new[] { eDropType.HeldLandMines, eDropType.HeldGrenades })
				{
					weapons.Secondary.TotalAmmo = 0;
					// The stop is placed at the officer's own position, so he needs no movement to
					// reach the pickup. Secondary ammo is zeroed beforehand to make the slot
					// empty.
					stop.Setup(eCinematicEventType.StopCutscene, entities.DeployedTeam.CurrentOfficer.Position, drop);
					CinematicEvents.Post(this, stop);
					pickups.Update(0.1f);
					pickups.Update(0.1f);
					Assert.Equal(drop == eDropType.HeldGrenades ? eWeaponType.IMC_HeldGrenade : eWeaponType.IMC_HeldLandMine, weapons.Secondary.WeaponType);
					Assert.Equal(1, weapons.Secondary.TotalAmmo);
				}
			}
			finally
			{
				GlobalAccess.TheEntityManager = null;
				GlobalAccess.TheEventLogger = null;
				InteractEvents.Handlers -= counter;
				// Delegates built for the same target and method compare equal, so these new
				// delegates, found by method name, remove the manager's own subscriptions.
				HealthEvents.Handlers -= (HealthEventHandler)Delegate.CreateDelegate(typeof(HealthEventHandler), pickups, "OnHealthEvents");
				InteractEvents.Handlers -= (InteractEventHandler)Delegate.CreateDelegate(typeof(InteractEventHandler), pickups, "OnInteractEvents");
				CinematicEvents.Handlers -= (CinematicEventsHandler)Delegate.CreateDelegate(typeof(CinematicEventsHandler), pickups, "OnCinematicEvents");
			}
		}
	}
}
