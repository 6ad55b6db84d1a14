namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A group of hostile creatures gathered at a rally position, optionally around a nest, that
    /// together make up one target of an objective. Its first member is the alpha. When the alpha
    /// dies the mob posts AlphaUrchinPreDeath, and when the last member dies it posts
    /// MobDestroyed, each with the mob itself as sender.
    /// </summary>
    public class Mob : IMobInterface
    {
        readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();
        readonly MobSaveData _saveData = new MobSaveData();

        public Mob(eObjective relatedObjective, Vector3 rallyPosition, bool hasNest)
        {
            RelatedObjective = relatedObjective;
            RallyPosition = rallyPosition;
            HasNest = hasNest;
            Members = new List<IBaseEntityInterface>();
        }

        public List<IBaseEntityInterface> Members { get; private set; }

        public bool HasNest { get; private set; }

        public Vector3 RallyPosition { get; private set; }

        public eObjective RelatedObjective { get; private set; }

        public MobSaveData SaveData
        {
            get { return _saveData; }
        }

        /// <summary>
        /// The first member added becomes the alpha.
        /// </summary>
        public void AddMember(BaseMacropus member)
        {
            member.Mob = this;
            member.IsAlpha = Members.Count == 0;
            Members.Add(member);
            _saveData.Members.Add(member.SaveData);
        }

        public void OnMemberDied(BaseMacropus member)
        {
            if (member.IsAlpha)
            {
                _cinematicEventArgs.Setup(eCinematicEventType.AlphaUrchinPreDeath, member.Position);
                CinematicEvents.Post(this, _cinematicEventArgs);
            }

            if (!IsAlive())
            {
                _cinematicEventArgs.Setup(eCinematicEventType.MobDestroyed, RallyPosition);
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
        }

        /// <summary>
        /// The members themselves are reset by the entity manager, which holds them among all
        /// entities.
        /// </summary>
        public void OnPlayerRestart()
        {
            _saveData.WasAliveWhenSaveBeaconPlaced = true;
        }

        public void OnPlayerRespawn()
        {
        }

        public void OnSaveBeaconPlaced()
        {
            _saveData.WasAliveWhenSaveBeaconPlaced = IsAlive();
        }

        /// <summary>
        /// Members update themselves as entities; the mob only reacts to their deaths.
        /// </summary>
        public void Update(float timeElapsed)
        {
        }

        public bool IsAlive()
        {
            foreach (var member in Members)
            {
                if (member.IsAlive)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Where the living members are (their middle), or the rally position once none lives.
        /// </summary>
        public Vector3 GetRallyPosition()
        {
            var sum = Vector3.Zero;
            var count = 0;
            foreach (CharacterEntity member in Members)
            {
                if (member.IsAlive && member.IsInWorld())
                {
                    sum += member.Position;
                    count++;
                }
            }
            return count > 0 ? sum / count : RallyPosition;
        }
    }
}
