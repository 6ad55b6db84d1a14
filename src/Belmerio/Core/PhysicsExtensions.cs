/*
 * Moves physics entities out of play and back again, as extension methods on ISpace that never use
 * the space argument itself. Parking an entity zeroes its velocities and turns off gravity so it
 * does not fall or drift. Pickups and projectiles go to separate fixed spots underground, stacked
 * downward by an index. RestoreToWorld turns gravity back on but leaves velocities at zero, and
 * IsInWorld compares height against a global threshold.
 */
using BEPUphysics;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    public static class PhysicsExtensions
    {
        private const float VERTICAL_STACKING_OFFSET = -5f;
        private static readonly Vector3 PICKUP_OUT_OF_WORLD_BASE_POSITION = new Vector3(0, GlobalAccess.UNDERGROUND_POSITION_Y, 0);
        private static readonly Vector3 PROJECTILE_OUT_OF_WORLD_BASE_POSITION = new Vector3(-10, GlobalAccess.UNDERGROUND_POSITION_Y, 0);


        public static void PlacePickupOutsideWorld(this ISpace space, Sphere collisionSphere, int index)
        {
            SetPosition(PICKUP_OUT_OF_WORLD_BASE_POSITION, index, collisionSphere);
            Freeze(collisionSphere);
        }

        public static void PlaceProjectileOutsideWorld(this ISpace space, int index, Sphere collisionSphere)
        {
            SetPosition(PROJECTILE_OUT_OF_WORLD_BASE_POSITION, index, collisionSphere);
            Freeze(collisionSphere);
        }

        public static void PlaceEntityBelowWorld(this ISpace space, Entity entity)
        {
            Freeze(entity);

            var position = entity.Position;
            // Unlike the indexed placements, this keeps X and Z and only lowers the current height
            // by 1000 units.
            position.Y += -1000;
            entity.Position = position;
        }

        public static void RestoreToWorld(this ISpace space, Entity entity, Vector3 position)
        {
            entity.Position = position;

            entity.IsAffectedByGravity = true;
        }

        public static bool IsInWorld(this ISpace space, Entity entity)
        {
            return entity.Position.Y > GlobalAccess.MINIMUM_IN_WORLD_POSITION_Y;
        }

        private static void SetPosition(Vector3 basePosition, int index, Entity entity)
        {
            var position = basePosition;
            // Each index moves the slot 5 units further down: index 3 gives Y =
            // UNDERGROUND_POSITION_Y - 15, so different indices get distinct positions.
            position.Y += VERTICAL_STACKING_OFFSET * index;
            entity.Position = position;
        }

        private static void Freeze(Entity entity)
        {
            entity.LinearVelocity = Vector3.Zero;
            entity.AngularVelocity = Vector3.Zero;
            entity.IsAffectedByGravity = false;
        }
    }
}
