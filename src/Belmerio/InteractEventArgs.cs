/*
 * Carries an interaction event type together with either an entity or a searchable target. Each
 * Setup method overwrites all three fields and clears the target it does not take, so values from
 * an earlier setup never remain.
 */
using System;
using Belmerio.Core;

namespace Belmerio
{
	public class InteractEventArgs : EventArgs
	{
		public eInteractEventType EventType;

        public IBaseEntityInterface Entity;

        public ISearchableInterface Searchable;

		public void SetupFromNull( eInteractEventType eventType )
		{
			EventType = eventType;
			Entity = null;
            Searchable = null;
		}

		public void SetupFromEntity( eInteractEventType eventType , IBaseEntityInterface entity )
		{
			EventType = eventType;
			Entity = entity;
            Searchable = null;
		}

        public void SetupFromSearchable(eInteractEventType eventType, ISearchableInterface searchableInterface)
        {
            EventType = eventType;
            Entity = null;
            Searchable = searchableInterface;
        }
	}
}
