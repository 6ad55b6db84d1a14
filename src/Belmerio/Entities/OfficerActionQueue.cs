namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using Belmerio.Core;

    /// <summary>
    /// Actions the officer performs one after another. The front action is performed when it
    /// reaches the front and stays queued for its duration, so Contains answers true while it
    /// runs.
    /// </summary>
    public class OfficerActionQueue : IOfficerActionQueueInterface
    {
        public const int CAPACITY = 2;

        readonly List<eOfficerActionType> _actions = new List<eOfficerActionType>(CAPACITY);
        bool _frontHasStarted;
        float _frontTimeRemaining;

        public bool HasCompleted()
        {
            return _actions.Count == 0;
        }

        public bool IsFull()
        {
            return _actions.Count >= CAPACITY;
        }

        public bool IsReloadingOnly()
        {
            return IsOnly(eOfficerActionType.Reload, eOfficerActionType.Reload);
        }

        public bool IsSwappingWeaponsOnly()
        {
            return IsOnly(eOfficerActionType.SwapActiveWeaponWithWeaponOnBack, eOfficerActionType.SwapActiveWeaponWithWeaponAtSide);
        }

        public void Add(eOfficerActionType officerActionType)
        {
            _actions.Add(officerActionType);
        }

        public bool Contains(eOfficerActionType officerActionType)
        {
            return _actions.Contains(officerActionType);
        }

        public void Clear()
        {
            _actions.Clear();
            _frontHasStarted = false;
        }

        /// <summary>
        /// Starts the front action on the officer and removes it once its duration has passed.
        /// </summary>
        public void Update(Officer officer, float timeElapsed)
        {
            if (_actions.Count == 0)
                return;

            if (!_frontHasStarted)
            {
                _frontHasStarted = true;
                _frontTimeRemaining = OfficerCombat.GetDuration(officer, _actions[0]);
                officer.PerformAction(_actions[0]);
            }

            _frontTimeRemaining -= timeElapsed;
            if (_frontTimeRemaining <= 0)
            {
                _actions.RemoveAt(0);
                _frontHasStarted = false;
            }
        }

        bool IsOnly(eOfficerActionType first, eOfficerActionType second)
        {
            if (_actions.Count == 0)
                return false;
            foreach (var action in _actions)
            {
                if (action != first && action != second)
                    return false;
            }
            return true;
        }
    }
}
