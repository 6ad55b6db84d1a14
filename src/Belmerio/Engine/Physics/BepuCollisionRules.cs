/*
 * Declares seven BEPUphysics collision groups and registers rules that stop chosen pairs of them
 * from being paired in the broad phase. Initialize must be called before these rules take effect.
 * Bodies are affected only if their collision group is set to one of these shared instances, and
 * each group is identified by its object.
 */
using BEPUphysics.CollisionRuleManagement;

namespace Belmerio.Engine.Physics
{
    public static class BepuCollisionRules
    {
        public static readonly CollisionGroup STATIC_LEVEL_GROUP = new CollisionGroup();
        public static readonly CollisionGroup TERRAIN_GROUP = new CollisionGroup();
        public static readonly CollisionGroup MOVEMENT_BARRIER_GROUP = new CollisionGroup();
        public static readonly CollisionGroup FRIENDLY_GROUP = new CollisionGroup();
        public static readonly CollisionGroup HOSTILE_GROUP = new CollisionGroup();
        public static readonly CollisionGroup PROJECTILE_GROUP = new CollisionGroup();
        public static readonly CollisionGroup PICKUPS_GROUP = new CollisionGroup();
        public static void Initialize()
        {
            // NoBroadPhase keeps the paired groups from ever being tested against each other.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(STATIC_LEVEL_GROUP, STATIC_LEVEL_GROUP), CollisionRule.NoBroadPhase);

            // Level geometry, terrain and movement barriers never need to collide with each other.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(STATIC_LEVEL_GROUP, MOVEMENT_BARRIER_GROUP), CollisionRule.NoBroadPhase);
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(STATIC_LEVEL_GROUP, TERRAIN_GROUP), CollisionRule.NoBroadPhase);
            // Terrain pieces skip each other, the same way static level pieces do.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(TERRAIN_GROUP, TERRAIN_GROUP), CollisionRule.NoBroadPhase);
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(TERRAIN_GROUP, MOVEMENT_BARRIER_GROUP), CollisionRule.NoBroadPhase);

            // Barriers skip other barriers as well.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(MOVEMENT_BARRIER_GROUP, MOVEMENT_BARRIER_GROUP), CollisionRule.NoBroadPhase);

            // Projectiles ignore each other, movement barriers and friendlies.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PROJECTILE_GROUP, PROJECTILE_GROUP), CollisionRule.NoBroadPhase);
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PROJECTILE_GROUP, MOVEMENT_BARRIER_GROUP), CollisionRule.NoBroadPhase);
            // Projectile with hostile gets no rule here, and neither does friendly with hostile,
            // so this method leaves those pairs to the engine's other rules.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PROJECTILE_GROUP, FRIENDLY_GROUP), CollisionRule.NoBroadPhase);

            // Pickups ignore projectiles, friendlies and hostiles.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PICKUPS_GROUP, PROJECTILE_GROUP), CollisionRule.NoBroadPhase);
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PICKUPS_GROUP, FRIENDLY_GROUP), CollisionRule.NoBroadPhase);
            // Pickups get no rule against level geometry, terrain or barriers, so those pairs are
            // left to the engine's other rules.
            CollisionRules.CollisionGroupRules.Add(new CollisionGroupPair(PICKUPS_GROUP, HOSTILE_GROUP), CollisionRule.NoBroadPhase);
        }
    }
}
