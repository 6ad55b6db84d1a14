/*
 * Models one collectible pickup as a physics sphere, a caller-owned casing model instance and one
 * slot in a point-light batch chosen by index. Spawn and DropFromPlayer share InternalSpawn, which
 * sets the type, model, tint, scale, collision radius and light for that slot. SetupCollision then
 * restores the sphere to the physics space at the position. Die moves the sphere, casing and light
 * out of the world, and IsAlive checks whether the sphere belongs to the global physics space.
 */
using System;
using Microsoft.Xna.Framework; // for common variable types and functions

using BEPUphysics; // for physics space
using BEPUphysics.Entities.Prefabs; // for box and sphere objects

using Belmerio.Core;
using Belmerio.Engine.Physics;
namespace Belmerio.Gameplay {
	/**********
	 * Pickup *
	 **********/
	public class Pickup {

		public Pickup() {

			// The sphere starts at the out-of-world position with the default radius 0.25 + 0.02 =
			// 0.27; each spawn helper later sets the radius again for its type.
			CollisionSphere = new Sphere( GlobalAccess.OUT_OF_WORLD_POSITION, DEFAULT_CASING_RADIUS + ADDITIONAL_COLLISION_RADIUS, MASS );
			CollisionSphere.LinearDamping = LINEAR_DAMPENING;
			CollisionSphere.AngularDamping = ANGULAR_DAMPENING;
			CollisionSphere.Material.StaticFriction = STATIC_FRICTION;

			// Puts every pickup sphere in the pickups collision group, whose rules
			// BepuCollisionRules defines.
			CollisionSphere.CollisionInformation.CollisionRules.Group = BepuCollisionRules.PICKUPS_GROUP;
		}


		/// <summary>
		/// Places the pickup exactly at the given position, with no upward offset and no launch
		/// velocity.
		/// </summary>
		public void DropFromPlayer( ePickupType pickupType, ref ModelInstance casing, PointLightBatch lights, int index, Vector3 position )
		{
			InternalSpawn( pickupType, ref casing, lights, index, position );

			SetupCollision( position, false );
		}

		/// <summary>
		/// Raises the position by SPAWN_OFFSET, 0.3 units up, before the casing, light and sphere
		/// are placed, so all three share the raised point.
		/// </summary>
		public void Spawn( ePickupType pickupType, ref ModelInstance casing, PointLightBatch lights, int index, Vector3 position, bool randomVelocity )
		{
			position += SPAWN_OFFSET;
			InternalSpawn( pickupType, ref casing, lights, index, position );
			
			SetupCollision( position, randomVelocity );
		}


		public void Die( ref ModelInstance casing, PointLightBatch lights, int index )
		{
			GlobalAccess.ThePhysicsSpace.PlacePickupOutsideWorld( CollisionSphere, index );

			casing.Position = GlobalAccess.OUT_OF_WORLD_POSITION;
			// Besides being moved out of the world, the light gets radius 0.
			lights.SetPositionAndRadius( index, new Vector4( GlobalAccess.OUT_OF_WORLD_POSITION, 0 ) );
		}


		/// <summary>
		/// Alive means the sphere's Space is the global physics space.
		/// </summary>
		public bool IsAlive() { return CollisionSphere.Space == GlobalAccess.ThePhysicsSpace; }


		/// <summary>
		/// Held grenades and held land mines count as secondary weapon pickups; every other type
		/// does not.
		/// </summary>
		public bool IsSecondaryWeaponType() { return PickupType == ePickupType.HeldGrenades || PickupType == ePickupType.HeldLandMines; }


		private void SetupCollision( Vector3 position, bool randomVelocity )
		{
			GlobalAccess.ThePhysicsSpace.RestoreToWorld( CollisionSphere, position );

			float randomAngle = MoreMathHelper.GetRandomUnitFloat() * MathHelper.TwoPi;

			if( randomVelocity ) {
				// The angle is a unit random float times 2π. For an angle of π/2, cos is 0 and sin
				// is 1, which gives velocity (0, 7, 7): 7 upward and 7 along Z.
				CollisionSphere.LinearVelocity = new Vector3(
					(float)Math.Cos( randomAngle ) * SPAWN_HORIZONTAL_LINEAR_VELOCITY,
					SPAWN_VERTICAL_LINEAR_VELOCITY,
					(float)Math.Sin( randomAngle ) * SPAWN_HORIZONTAL_LINEAR_VELOCITY );
			}
		}


		/// <summary>
		/// Stores the type and randomizes the light pulse, then chooses the model and spawn helper
		/// for that type. An unknown type throws IndexOutOfRangeException before the casing or
		/// light is touched.
		/// </summary>
		private void InternalSpawn( ePickupType pickupType, ref ModelInstance casing, PointLightBatch lights, int index, Vector3 position )
		{
			PickupType = pickupType;
			LightPower.RandomizeUnitPulse();

			switch( pickupType ) {
				case ePickupType.Ammo:
					ModelType = eModelType.PickupCasing01;
					SpawnAmmo( ref casing, lights, index, ref position );
					break;
				case ePickupType.HeldGrenades:
					ModelType = eModelType.PickupCasing01;
					SpawnGrenades( ref casing, lights, index, ref position );
					break;
				case ePickupType.HeldLandMines:
					ModelType = eModelType.PickupCasing01;
					SpawnLandMines( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponAssaultRifle: // these are all weapons, in which each have a unique model
					ModelType = eModelType.AssaultRifle01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponGrenadeLauncher:
					ModelType = eModelType.GrenadeLauncher01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponPlasmaRifle:
					ModelType = eModelType.PlasmaRifle01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponRocketLauncher:
					ModelType = eModelType.RocketLauncher01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponShotgun:
					ModelType = eModelType.Shotgun01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				case ePickupType.WeaponSniperRifle:
					ModelType = eModelType.SniperRifle01;
					SpawnWeapon( ref casing, lights, index, ref position );
					break;
				default:
					throw new IndexOutOfRangeException( "Unknown PickupType( " + pickupType + ")" );

			}
			// Must follow the switch, because every spawn helper replaces the whole WorldTransform
			// with a scale matrix and would erase a translation set earlier.
			casing.WorldTransform.Translation =  position;
		}

		private void SpawnAmmo( ref ModelInstance casing, PointLightBatch lights, int index, ref Vector3 position )
		{
			// Ammo, grenade and land-mine pickups share the default size: collision radius 0.27,
			// model scale 0.25 and light radius 1.
			CollisionSphere.Radius = DEFAULT_CASING_RADIUS + ADDITIONAL_COLLISION_RADIUS;

			casing.SetTintColor( CASING_AMMO_COLOR );
			casing.WorldTransform = Matrix.CreateScale( DEFAULT_CASING_RADIUS );

			// The light's fourth component carries the current pulser value as its power.
			lights.SetColorAndPower( index, new Vector4( AMMO_LIGHT_COLOR_AND_POWER, LightPower.Value ) );
			lights.SetPositionAndRadius( index, new Vector4( position, DEFAULT_LIGHT_RADIUS ) );
		}

		private void SpawnGrenades( ref ModelInstance casing, PointLightBatch lights, int index, ref Vector3 position )
		{
			CollisionSphere.Radius = DEFAULT_CASING_RADIUS + ADDITIONAL_COLLISION_RADIUS;

			casing.SetTintColor( CASING_HELD_GRENADE_AMMO_COLOR );
			casing.WorldTransform = Matrix.CreateScale( DEFAULT_CASING_RADIUS );

			lights.SetColorAndPower( index, new Vector4( HELD_GRENADE_LIGHT_COLOR_AND_POWER, LightPower.Value ) );
			lights.SetPositionAndRadius( index, new Vector4( position, DEFAULT_LIGHT_RADIUS ) );
		}

		private void SpawnLandMines( ref ModelInstance casing, PointLightBatch lights, int index, ref Vector3 position )
		{
			CollisionSphere.Radius = DEFAULT_CASING_RADIUS + ADDITIONAL_COLLISION_RADIUS;

			casing.SetTintColor( CASING_HELD_LANDMINE_AMMO_COLOR );
			casing.WorldTransform = Matrix.CreateScale( DEFAULT_CASING_RADIUS );

			lights.SetColorAndPower( index, new Vector4( HELD_LANDMINE_LIGHT_COLOR_AND_POWER, LightPower.Value ) );
			lights.SetPositionAndRadius( index, new Vector4( position, DEFAULT_LIGHT_RADIUS ) );
		}

		private void SpawnWeapon( ref ModelInstance casing, PointLightBatch lights, int index, ref Vector3 position )
		{
			// Weapons are larger: collision radius 0.4 + 0.02 = 0.42, model scale 0.4 and light
			// radius WEAPON_LIGHT_RADIUS, which is 1.6.
			CollisionSphere.Radius = WEAPON_CASING_RADIUS + ADDITIONAL_COLLISION_RADIUS;

			casing.SetTintColor( CASING_WEAPON_COLOR );
			casing.WorldTransform = Matrix.CreateScale( WEAPON_CASING_RADIUS );

			lights.SetColorAndPower( index, new Vector4( WEAPON_LIGHT_COLOR_AND_POWER, LightPower.Value ) );
			lights.SetPositionAndRadius( index, new Vector4( position, WEAPON_LIGHT_RADIUS ) );
		}

		public readonly Sphere CollisionSphere;
		public ePickupType PickupType;
		public int Amount;
		public Pulser LightPower = new Pulser( 0.8f, 0.8f, 1.0f );
		public eModelType ModelType = eModelType.PickupCasing01;

		private const float MASS = 1;
		private static float LINEAR_DAMPENING = 0.8f;
		private static float STATIC_FRICTION = 0.5f;
		private const float ANGULAR_DAMPENING = 1;
		public static float DEFAULT_CASING_RADIUS = 0.25f;
		private static float WEAPON_CASING_RADIUS = 0.4f;
		/// <summary>
		/// 0.4 / 0.25 = 1.6. This must stay declared after both radii, because static initializers
		/// run in text order.
		/// </summary>
		private static readonly float WEAPON_SCALE_FACTOR = WEAPON_CASING_RADIUS / DEFAULT_CASING_RADIUS;
		private const float ADDITIONAL_COLLISION_RADIUS = 0.02f; // slight addition to prevent colliding with the environment  on neighboring terrain triangles. must be big enough to prevent this but small enough so that player can still collect

		private static readonly Vector4 CASING_AMMO_COLOR = new Vector4( 1, 0.6f, 0, 0.8f );
		private static readonly Vector4 CASING_HELD_GRENADE_AMMO_COLOR = new Vector4( 0.7f, 1, 0, 0.8f );
		private static readonly Vector4 CASING_HELD_LANDMINE_AMMO_COLOR = new Vector4( 0.2f, 0.6f, 1, 0.8f );
		private static readonly Vector4 CASING_WEAPON_COLOR = new Vector4( 1, 1, 0.9f, 0.6f );

		private static readonly Vector3 SPAWN_OFFSET = new Vector3( 0, 0.3f, 0 );
		private static float SPAWN_HORIZONTAL_LINEAR_VELOCITY = 7;
		private static float SPAWN_VERTICAL_LINEAR_VELOCITY = 7;
		private static float DEFAULT_LIGHT_RADIUS = 1;
		/// <summary>
		/// 1 × 1.6 = 1.6, computed once at type initialization; later changes to
		/// DEFAULT_LIGHT_RADIUS do not update it.
		/// </summary>
		private static float WEAPON_LIGHT_RADIUS = DEFAULT_LIGHT_RADIUS * WEAPON_SCALE_FACTOR;
		private static readonly Vector3 AMMO_LIGHT_COLOR_AND_POWER = new Vector3( 3, 1.35f, 0.3f );
		private static readonly Vector3 HELD_GRENADE_LIGHT_COLOR_AND_POWER = new Vector3( 1.35f, 3, 0.3f );
		private static readonly Vector3 HELD_LANDMINE_LIGHT_COLOR_AND_POWER = new Vector3( 0.3f, 1.35f, 3 );
		private static readonly Vector3 WEAPON_LIGHT_COLOR_AND_POWER = new Vector3( 3, 1.35f, 0.3f );
		
	}
}
