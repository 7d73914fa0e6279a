/*
 * Concrete notification kinds that differ mainly in how they count a list of models. They sum
 * claimable amounts, count models new under the name, count ids not yet seen, or count new remote
 * models. A group sums its children. Typed kinds recompute through AbstractTypedIan.UpdateCount,
 * while the group reads its children's counts on each access and re-raises their events.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.notifications;

namespace mastermind.hol.gamedata.models.notifications
{
    public class IanEventArgs : EventArgs
    {
    }
    
    #region Claimable
    internal class IanClaimable<T> : AbstractTypedIan<T>, IInAppNotificationClaimable where T : IClaimableModel
    {
        public IanClaimable(IanDataProvider<T> dataProvider, IanListenerDelegate<T> registerListener) : base(dataProvider, registerListener)
        {
        }
        
        protected override int Calculate(List<T> models)
        {
            int count = 0;
            foreach (var model in models)
            {
                // Each model adds its own claimable amount, so models with 2 and 1 claimable give
                // a count of 3.
                count += model.NumClaimable();
            }
            return count;
        }
    }
    #endregion
    #region New Limited
    internal class IanNewLimited<T> : AbstractTypedIan<T>, IInAppNotificationLimited where T : INewableModel
    {
        /// <summary>
        /// Start of the next event, refreshed after every recount; once the current time reaches
        /// it, a refresh is needed because models may have become active.
        /// </summary>
        private MmDateTime _nextStartTime = null;

        public IanNewLimited(IanDataProvider<T> dataProvider) : base(dataProvider, null)
        {
        }

        protected override int Calculate(List<T> models)
        {
            int count = 0;
            foreach (var model in models)
            {
                if (model.IsNew(Name)) count++;
            }

            return count;
        }

        public override bool NeedsUpdate()
        {
            // True before the first recount, or once a known next event start time has passed.
            return (LastUpdate == null || (_nextStartTime != null && MmDateTime.Now >= _nextStartTime));
        }

        /// <summary>
        /// The explicit interface members forward to the base IsNew overloads, which are keyed by
        /// this notification's name.
        /// </summary>
        bool IInAppNotificationLimited.IsNew(IStaticLimitedModel model) {
            return IsNew(model);
        }

        bool IInAppNotificationLimited.IsNew(INewableModel model) {
            return IsNew(model);
        }

        public override void UpdateCount() 
        {
            base.UpdateCount();
            _nextStartTime = StaticEventDataModel.Instance.GetNextEventStartTime();
        }
    }
    #endregion
    #region New Manual
    internal class IanNewManual<T> : AbstractTypedIan<T>, IInAppNotificationManual where T : IStaticModel
    {
        public IanNewManual(IanDataProvider<T> dataProvider) : base (dataProvider, null) {}
        
        protected override int Calculate(List<T> models)
        {
            int count = 0;
            foreach (var model in models)
            {
                // Newness is looked up by model id in the persistent store for this name.
                if (IsNew(model.Id)) count++;
            }

            return count;
        }

        bool IInAppNotificationManual.IsNew(int id) {
            return IsNew(id);
        }
    }
    #endregion
    #region New Remote Item
    internal class IanNewRemoteItem<T> : AbstractTypedIan<T>, IInAppNotificationRemote where T : IRemoteModel
    {
        public IanNewRemoteItem(IanDataProvider<T> dataProvider, IanListenerDelegate<T> registerListener) : base(dataProvider, registerListener) {}
        
        protected override int Calculate(List<T> models)
        {
            int count = 0;
            foreach (var model in models)
            {
                // Remote models are checked through PersistentIanData with the whole model.
                if (IsNew(model)) count++;
            }

            return count;
        }

        bool IInAppNotificationRemote.IsNew(IRemoteModel model) {
            return IsNew(model);
        }

    }
    #endregion
    #region Group
    internal sealed class IanGroup : AbstractIan
    {
        /// <summary>
        /// Each child's CountChanged is subscribed here, so groups can nest and changes bubble
        /// upward.
        /// </summary>
        public IanGroup(params IInAppNotification[] children)
        {
            Children = children;
            foreach (IInAppNotification child in Children)
            {
                child.CountChanged += OnChildCountChanged;
            }
        }

        public override int Count
        {
            get
            {
                int retVal = 0;
                // Summed on every read instead of being cached, so children with counts 2, 0 and 5
                // give 7.
                Array.ForEach(Children, x => { retVal += x.Count; });
                return retVal;
            }
        }

        public override void UpdateCount()
        {
            // Only records the time; the children are not asked to recount.
            LastUpdate = MmDateTime.Now;
        }

        private void OnChildCountChanged(object sender, IanEventArgs e)
        {
            // Any child change is re-raised as this group's own event, so listeners on a parent
            // hear about changes anywhere below it.
            OnCountChanged(new IanEventArgs());
        }
    }
    #endregion
}
