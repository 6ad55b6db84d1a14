/*
 * Carries no state and does nothing when called. It matters only by being present:
 * CharacterEntity.OnHit looks for it by exact type to log the kill and credit the attacking
 * officer's score.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;

    /// <summary>
    /// Marks an entity that attacks the officers.
    /// </summary>
    public class EC_Hostile : IEntityComponentInterface
    {
        public eECType ECType
        {
            get { return eECType.Hostile; }
        }

        public void Initialize(IBaseEntityInterface owner)
        {
        }

        public void OnPlayerRestart()
        {
        }

        public void OnPlayerRespawn()
        {
        }

        public void Update(float timeElapsed)
        {
        }
    }
}
