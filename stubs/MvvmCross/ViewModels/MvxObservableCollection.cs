// Replacement of the MvvmCross package, written for this project: an observable collection whose
// range additions raise one Reset instead of one event per item.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        private bool _inRange;

        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }
            var added = items.ToList();
            _inRange = true;
            try
            {
                foreach (var item in added)
                {
                    Add(item);
                }
            }
            finally
            {
                _inRange = false;
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The event is raised on the calling thread in this stub, while MvvmCross's collection
        /// raises it through InvokeOnMainThread.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_inRange)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_inRange)
            {
                base.OnPropertyChanged(e);
            }
        }

        protected void InvokeOnMainThread(Action action)
            => MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(action);
    }
}
