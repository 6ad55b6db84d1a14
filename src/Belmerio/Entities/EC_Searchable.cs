/*
 * Carries no state and does nothing when its owner calls it; an entity holds it only as a marker
 * reporting eECType.Searchable.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;

    /// <summary>
    /// Marks an entity that can be searched.
    /// </summary>
    public class EC_Searchable : IEntityComponentInterface
    {
        public eECType ECType
        {
            get { return eECType.Searchable; }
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
