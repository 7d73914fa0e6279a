/*
 * Base for in-app notification counters, each identified by a name under which PersistentIanData
 * keeps its seen and new state. Marking items as seen or new updates that store and raises
 * CountChanged so listeners can refresh. Subclasses supply Count and UpdateCount. Notifications
 * form a tree, and enumerating one yields the whole subtree with the node itself last. Initialize
 * must run before the persistent calls, because all of them are keyed by Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.notifications;

namespace mastermind.hol.gamedata.models.notifications
{
    public abstract class AbstractIan : IEnumerable, IInAppNotification, IEnumerable<IInAppNotification>
    {
        public string Name { get; private set;}
        /// <summary>
        /// Null until a subclass's UpdateCount records a time, which keeps NeedsUpdate returning
        /// true.
        /// </summary>
        protected MmDateTime LastUpdate = null;
        public event EventHandler<IanEventArgs> CountChanged;
        protected IInAppNotification[] Children { get; set; }
        public abstract int Count { get; }

        public void Initialize(string name)
        {
            Name = name;
            PersistentIanData.Instance.Initialize(Name);
        }

        #region Event Handler
        protected virtual void OnCountChanged(IanEventArgs args)
        {
            if (CountChanged != null) CountChanged(this, args);
        }
        #endregion
        
        public virtual bool NeedsUpdate()
        {
            return (LastUpdate == null);
        }

        /// <summary>
        /// The event fires even if nothing was new, because this base level does not compare
        /// counts.
        /// </summary>
        public virtual void MarkAsSeen()
        {
            PersistentIanData.Instance.MarkAsSeen(Name);
            OnCountChanged(new IanEventArgs());
        }
        

        public virtual void MarkAsSeen(int id)
        {
            PersistentIanData.Instance.MarkAsSeen(Name, id);
            OnCountChanged(new IanEventArgs());
        }
        
        public virtual void MarkAsNew(int id)
        {
            PersistentIanData.Instance.MarkAsNew(Name, id);
            OnCountChanged(new IanEventArgs());
        }
        
        public bool IsNew(IStaticLimitedModel model) 
        {
            return model.IsNew(Name);
        }

        public bool IsNew(IRemoteModel model) 
        {
            return PersistentIanData.Instance.IsNew(Name, model);
        }

        public bool IsNew(INewableModel model)
        {
            return model.IsNew(Name);
        }

        public bool IsNew(int id) 
        {
            return PersistentIanData.Instance.IsNew(Name, id);
        }

        public abstract void UpdateCount();

        public MmDateTime LastSeenTime() 
        {
            return PersistentIanData.Instance.LastSeenTime(Name);
        }

        public void RemoveLsteners()
        {
            // Removes every subscriber at once, including any parent group that listens to this
            // notification.
            CountChanged = null;
        }

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
			
		public IEnumerator<IInAppNotification> GetEnumerator()
		{
			// Each child is enumerated in turn, so its own descendants come first. For a group A
			// holding leaves B and C, the order is B, C, A.
			if (Children != null)
				foreach (IInAppNotification child in Children)
					foreach (IInAppNotification descendant in child)
						yield return descendant;
			yield return this;
		}
    }
}
