/*
 * Carries no state and does nothing when its owner calls it; an entity holds it only as a marker
 * reporting eECType.Officer.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;

    /// <summary>
    /// Marks an officer of the deployed team.
    /// </summary>
    public class EC_Officer : IEntityComponentInterface
    {
        public eECType ECType
        {
            get { return eECType.Officer; }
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
