/*
 * Extends the MvvmCross observable collection so that a batch of changes raises one Reset instead
 * of an event per change. While EventsSuppressed is true, each change event is swallowed and only
 * remembered. Setting it back to false raises one Reset if anything changed.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Common.Collections
{
    /// <summary>
    /// Observable collection whose change events can be held back during a batch: the batch ends with one Reset.
    /// </summary>
    public class BaseObservableCollection<T> : MvxObservableCollection<T>
    {
        private bool _eventsSuppressed;
        /// <summary>
        /// Cleared before the Reset is raised, so each batch yields at most one Reset.
        /// </summary>
        private bool _changedWhileSuppressed;

        public BaseObservableCollection()
        {
        }

        public BaseObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public bool EventsSuppressed
        {
            get => _eventsSuppressed;
            set
            {
                _eventsSuppressed = value;
                if (!value && _changedWhileSuppressed)
                {
                    _changedWhileSuppressed = false;
                    InvokeCollectionChange(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// Tells the views that the item at <paramref name="index"/> changed.
        /// </summary>
        public void RefreshItem(int index, T item)
        {
            // An index outside the list is ignored instead of throwing.
            if (index < 0 || index >= Count)
            {
                return;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
        }

        public void InvokeCollectionChange(NotifyCollectionChangedEventArgs args)
        {
            // Goes straight to the base, past the suppression check, so this event is raised even
            // mid-batch.
            base.OnCollectionChanged(args);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_eventsSuppressed)
            {
                _changedWhileSuppressed = true;
                return;
            }

            base.OnCollectionChanged(e);
        }
    }
}
