/*
 * Answers physics queries by casting rays into the shared physics space: the ground height under a
 * point, how far a camera can move toward a target before something blocks it, and which tagged
 * entity lies along a line of sight. Each query uses one of four group filters, which skip
 * projectiles, characters, barriers and pickups in different combinations. All calls share one
 * static ray and one static result, so each cast overwrites what the previous cast left there.
 */
using System;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries;
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Physics
{
    public class HitRayHelper
    {
        #region Constants
        /// <summary>
        /// Start heights used by InternalComputeAltitude: 2.5 inside a base, 6 inside the dam area
        /// and 100 elsewhere. The ray then runs 200 units down, so an outdoor cast reaches Y =
        /// -100.
        /// </summary>
        private const float ALTITUDE_RAY_FROM_INSIDE_BASE_ALTITUDE = 2.5f;
        private const float ALTITUDE_RAY_FROM_INSIDE_DAM_ALTITUDE = 6;
        private const float ALTITUDE_RAY_FROM_OUTDOOR_ALTITUDE = 100;
        private const float ALTITUDE_RAY_LENGTH = 200;
        /// <summary>
        /// Cast length for GetTargetedEntity, counted in multiples of the given direction; it is
        /// 100 world units when the direction has unit length.
        /// </summary>
        private const float LINE_OF_SIGHT_LENGTH = 100;
        #endregion

        #region DataMembers

        /// <summary>
        /// Reused by every cast instead of being allocated each time, so after a query these hold
        /// only the latest cast.
        /// </summary>
        private static Ray _tempRay;
        private static RayCastResult _tempRayCastResult;

        private static readonly Func<BroadPhaseEntry, bool> _altitudeRayCastFilterFunc;
        private static readonly Func<BroadPhaseEntry, bool> _cameraRayCastFilterFunc;
        private static readonly Func<BroadPhaseEntry, bool> _targetedEntityRayCastFilterFunc;
        private static readonly Func<BroadPhaseEntry, bool> _terrainOnlyRayCastFilterFunc;
        #endregion

        #region Constructors
        static HitRayHelper()
        {
            // The filter delegates are created once here, so no delegates are allocated per ray cast.
            _altitudeRayCastFilterFunc = AltitudeRayCastFilter;
            _cameraRayCastFilterFunc = CameraRayCastFilter;
            _targetedEntityRayCastFilterFunc = TargetedEntityFilter;
            _terrainOnlyRayCastFilterFunc = TerrainOnlyFilter;
        }
        #endregion

        #region Content Methods
        public static float ComputeAltitude(Vector3 position)
        {
            return InternalComputeAltitude(position, _altitudeRayCastFilterFunc);
        }

        public static float ComputeTerrainAltitude(Vector3 position)
        {
            return InternalComputeAltitude(position, _terrainOnlyRayCastFilterFunc);
		}

		/// <summary>
		/// Returns the fraction of the segment from fromPosition to toPosition that is clear: 1
		/// when nothing is hit, otherwise the hit distance divided by the segment length. Example:
		/// from (0,0,0) to (0,0,-10) with a wall hit at T = 0.4 gives (0.4 × 10) / 10 = 0.4.
		/// </summary>
		public static float ComputeCameraCollisionUnitDelta(Vector3 fromPosition, Vector3 toPosition)
		{
			var direction = toPosition - fromPosition;
			var rayDistance = direction.Length();
			_tempRay.Position = fromPosition;
			_tempRay.Direction = direction;
			var unitDelta = 1f;

			// The maximum length is in multiples of the direction, which already spans the whole
			// segment, so the ray stops at the segment's end.
			if (GlobalAccess.ThePhysicsSpace.RayCast(_tempRay, 1f, _cameraRayCastFilterFunc, out _tempRayCastResult))
			{
				// HitData.T is measured in multiples of the (non-normalized) direction, so scale it back
				// into a unit delta along the full ray distance.
				unitDelta = (((_tempRayCastResult.HitData.T * direction).Length() / rayDistance));
			}

			return unitDelta;
		}

        /// <summary>
        /// Returns the Tag of the first hit that passes the filter, cast to IBaseEntityInterface.
        /// Returns null when nothing is hit or when the hit has no Tag. The cast throws if the Tag
        /// is of any other type.
        /// </summary>
        public static IBaseEntityInterface GetTargetedEntity(Vector3 fromPosition, Vector3 direction)
        {
            _tempRay.Position = fromPosition;
            _tempRay.Direction = direction;

            if (GlobalAccess.ThePhysicsSpace.RayCast(_tempRay, LINE_OF_SIGHT_LENGTH, _targetedEntityRayCastFilterFunc, out _tempRayCastResult))
            {
                if (_tempRayCastResult.HitObject.Tag != null)
                {
                    return (IBaseEntityInterface)_tempRayCastResult.HitObject.Tag;
                }
            }

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Falls back to position.Y when the downward ray hits nothing. The base check runs before
        /// the dam check, so a point inside both starts at 2.5. Example: the outdoor point (5, 3,
        /// 8) casts down from (5, 100, 8), and a hit at Y = 1.2 returns 1.2.
        /// </summary>
        private static float InternalComputeAltitude(Vector3 position, Func<BroadPhaseEntry, bool> filter)
        {
            var altitude = position.Y;
            var rayOrigin = new Vector3(position.X, ALTITUDE_RAY_FROM_OUTDOOR_ALTITUDE, position.Z);
            if (GlobalAccess.IsInsideBase(position)) rayOrigin.Y = ALTITUDE_RAY_FROM_INSIDE_BASE_ALTITUDE;
            else if (GlobalAccess.IsInsideDamArea(position)) rayOrigin.Y = ALTITUDE_RAY_FROM_INSIDE_DAM_ALTITUDE;

            _tempRay.Position = rayOrigin;
            _tempRay.Direction = Vector3.Down;
            if (GlobalAccess.ThePhysicsSpace.RayCast(_tempRay, ALTITUDE_RAY_LENGTH, filter, out _tempRayCastResult))
            {
                altitude = _tempRayCastResult.HitData.Location.Y;
            }
            return altitude;
        }

        /// <summary>
        /// Returns true for entries the ray may hit. It excludes the projectile, friendly, hostile,
        /// movement-barrier and pickup groups, the same set as CameraRayCastFilter.
        /// </summary>
        private static bool AltitudeRayCastFilter(BroadPhaseEntry entry)
        {
            return
                entry.CollisionRules.Group != BepuCollisionRules.PROJECTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.FRIENDLY_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.HOSTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.MOVEMENT_BARRIER_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PICKUPS_GROUP;
        }

        private static bool CameraRayCastFilter(BroadPhaseEntry entry)
        {
            return
                entry.CollisionRules.Group != BepuCollisionRules.PROJECTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.FRIENDLY_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.HOSTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.MOVEMENT_BARRIER_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PICKUPS_GROUP;
        }

        /// <summary>
        /// Unlike the altitude and camera filters, this one keeps the hostile group, so hostiles
        /// can be returned as targets.
        /// </summary>
        private static bool TargetedEntityFilter(BroadPhaseEntry entry)
        {
            return
                entry.CollisionRules.Group != BepuCollisionRules.PROJECTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.FRIENDLY_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.MOVEMENT_BARRIER_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PICKUPS_GROUP;
        }

        /// <summary>
        /// Adds the static level group to the altitude exclusions, so ComputeTerrainAltitude passes
        /// through static level geometry that ComputeAltitude would stop on.
        /// </summary>
        private static bool TerrainOnlyFilter(BroadPhaseEntry entry)
        {
            return
                entry.CollisionRules.Group != BepuCollisionRules.STATIC_LEVEL_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PROJECTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.FRIENDLY_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.HOSTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.MOVEMENT_BARRIER_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PICKUPS_GROUP;
        }
        #endregion
    }
}
