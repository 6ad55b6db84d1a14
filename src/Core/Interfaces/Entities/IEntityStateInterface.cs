/*
 * Contract for one entity state. It can be reset, entered, exited and updated with elapsed time,
 * and it receives hits with the attacker, the damage type and an integer damage amount.
 */
using Belmerio;
using Belmerio.Core;

namespace Core.Interfaces.Entities
{
    public interface IEntityStateInterface
    {
        void Reset();
        void Enter();
        void Exit();
        void OnHit(IBaseEntityInterface attacker, eDamageType damageType, int damage);
        void Update(float timeElapsed);
    }
}
