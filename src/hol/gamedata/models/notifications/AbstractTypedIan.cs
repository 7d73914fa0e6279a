/*
 * Notification whose count comes from a list of models fetched through a data provider delegate.
 * Subclasses decide in Calculate how that list becomes a number. The result is kept in _count, and
 * CountChanged is raised only when a recompute changes it.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.notifications
{
    internal abstract class AbstractTypedIan<T> : AbstractIan
    {
        protected IanDataProvider<T> _dataProvider;
        private int _count = 0;

        public AbstractTypedIan(IanDataProvider<T> dataProvider, IanListenerDelegate<T> registerListener)
        {
            _dataProvider = dataProvider;
            // The delegate receives this notification so the caller can wire change events, for
            // example to OnRemoteModelChanged.
            if (registerListener != null) registerListener(this);
        }

        public override int Count
        {
            get { return _count; }
        }

        public override void MarkAsSeen()
        {
            // The count is zeroed before the base raises CountChanged, so listeners read 0 without
            // a recompute.
            _count = 0;
            base.MarkAsSeen();
        }

        public override void MarkAsSeen(int id)
        {
            base.MarkAsSeen(id);
            // Recounting after the persistent update lets the new seen state show up in Count.
            UpdateCount();
        }

        public override void MarkAsNew(int id)
        {
            base.MarkAsNew(id);
            UpdateCount();
        }
        
        public override void UpdateCount()
        {
            // Without a provider or a name set by Initialize, nothing is recounted and LastUpdate
            // stays as it was.
            if (_dataProvider == null || Name == null) return;
            LastUpdate = MmDateTime.Now;
            List<T> models = null;

            try
            {
                models = _dataProvider();
            }
            catch (NullReferenceException)
            {
                //this is expected sometimes since data is loaded over time
            }

            int oldCount = _count;
            // A missing list counts as 0. For example, if the count was 3 and the provider throws,
            // _count becomes 0 and the event fires.
            _count = models != null ? Calculate(models) : 0;
            if (_count != oldCount)
            {
                OnCountChanged(new IanEventArgs());
            }
        }

        protected abstract int Calculate(List<T> models);

        public void OnRemoteModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateCount();
        }
    }
}
