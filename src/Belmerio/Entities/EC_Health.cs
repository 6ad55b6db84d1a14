/*
 * Keeps an entity's health as an integer pool that damage lowers but never takes below zero.
 * CharacterEntity.OnHit reads CurrentHealth after TakeDamage to choose between a pain event and
 * death. Restart and respawn refill it to the maximum.
 */
namespace Belmerio.Entities
{
    using System;
    using Belmerio.Core;

    /// <summary>
    /// Health points of one entity; full again on restart and respawn.
    /// </summary>
    public class EC_Health : IEntityComponentInterface
    {
        IBaseEntityInterface _owner;

        public EC_Health(int maximumHealth)
        {
            // A new component starts at full health.
            MaximumHealth = maximumHealth;
            CurrentHealth = maximumHealth;
        }

        public eECType ECType
        {
            get { return eECType.Health; }
        }

        public int MaximumHealth { get; private set; }

        public int CurrentHealth { get; private set; }

        /// <summary>
        /// 1 at full health, 0 when depleted.
        /// </summary>
        public float UnitCurrentHealth
        {
            // 25 of 100 gives 0.25.
            get { return (float)CurrentHealth / MaximumHealth; }
        }

        public void TakeDamage(int damage)
        {
            // Clamped at zero: 3 health taking 5 damage leaves 0.
            CurrentHealth = Math.Max(CurrentHealth - damage, 0);
        }

        public void Initialize(IBaseEntityInterface owner)
        {
            _owner = owner;
        }

        public void OnPlayerRestart()
        {
            CurrentHealth = MaximumHealth;
        }

        public void OnPlayerRespawn()
        {
            CurrentHealth = MaximumHealth;
        }

        public void Update(float timeElapsed)
        {
        }
    }
}
