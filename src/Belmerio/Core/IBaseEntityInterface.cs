namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Base contract for world entities. They hold components, take damage, move, and handle
    /// restart, respawn and save beacon events.
    /// </summary>
    public interface IBaseEntityInterface
    {
        StringBuilder Name { get; set; }
        Vector3 Position { get; set; }
        Vector3 LinearVelocity { get; }

        float Radius { get; }
        float Height { get; }

        Vector3 PitchYawRoll { get; set; }

        eModelType ModelType { get; set; }

        eSubstance Substance { get; set; }

        /// <summary>
        /// Components are held as object and found by type through GetEntityComponent and
        /// HasEntityComponent.
        /// </summary>
        List<object> EntityComponentObjects { get; set; }

        bool IsAlive { get; set; }

        Rectangle IconTextureRegion { get; }

        /// <summary>
        /// Time since the last visual effect was added, which lets effects be spaced out in time.
        /// </summary>
        float TimeSinceVisualEffectAdded { get; set; }

        /// <summary>
        /// Returns the component of the given type; HasEntityComponent can be checked first.
        /// </summary>
        IEntityComponentInterface GetEntityComponent(System.Type type);

        bool HasEntityComponent(System.Type type);

        void Initialize(StringBuilder name, eModelType modelType);

        /// <summary>
        /// Optionally override this method to ensure correct conditions before
        /// a player restart action.
        /// </summary>
        void OnPlayerRestart();

        /// <summary>
        /// Optionally override this method to ensure correct conditions before
        /// a player respawn.
        /// </summary>
        void OnPlayerRespawn();

        /// <summary>
        /// Optionally override this method to ensure correct conditions before
        /// a save beacon is placed.
        /// </summary>
        void OnSaveBeaconPlaced();

        bool IsTouching(Vector3 pointofContact);
        bool HasSupport();
        bool IsInDeepWater();

        /// <summary>
        /// The attacker entity, the damage type and the damage points all come with the hit.
        /// </summary>
        void OnHit(IBaseEntityInterface attacker, eDamageType damageType, int damage);
        int GetDamagePointsDoneByMelee();
        void Die();

        void Move(Vector2 amount);
        void Jump();

        /// <summary>
        /// Tries the given destination; the entity may not end up exactly there.
        /// </summary>
        void BeamDownFromAbove(Vector3 destinationToAttempt);
        /// <summary>
        /// Puts the entity below the world, out of play without being removed.
        /// </summary>
        void PlaceBelowWorld();

        /// <summary>
        /// Optionally override this method in derived classes to add to position.
        /// </summary>
        void SetStartingPosition(Vector3 position);

        /// <summary>
        /// Wake and sleep control whether the entity takes part in updates.
        /// </summary>
        void WakeUp();
        void Sleep();

        /// <summary>
        /// eEntityState comes from the global Core namespace, not Belmerio.Core.
        /// </summary>
        void SetState(global::Core.eEntityState entityState);

        Vector3 GetDrawPosition();

        Vector3 GetBleedFromPosition();

        /// <summary>
        /// For example, when camouflage application is toggled.
        /// </summary>
        void RebuildModels();

        /// <summary>
        /// World icon and label both take an IWorldIconInterface.
        /// </summary>
        void SetWorldIcon(IWorldIconInterface worldIcon);
        void SetLabel(IWorldIconInterface worldIcon);
    }
}
