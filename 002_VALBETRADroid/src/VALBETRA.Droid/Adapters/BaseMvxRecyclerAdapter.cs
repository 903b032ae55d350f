using System;
using System.Collections.Specialized;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// A bindable list adapter that tells its list when items come to the top (added there, or moved there as a
    /// conversation does when a message arrives) and when a new search changes the list, so that a list that shows
    /// its top keeps showing it.
    /// </summary>
    public class BaseMvxRecyclerAdapter : MvxRecyclerAdapter
    {
        private string _queryText;

        public event EventHandler ScrollToTop;

        /// <summary>
        /// The text the list is searched for.
        /// </summary>
        public string QueryText
        {
            get => _queryText;
            set
            {
                if (_queryText == value)
                    return;

                _queryText = value;
                ScrollToTop?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);

            if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Move) && e.NewStartingIndex == 0)
                ScrollToTop?.Invoke(this, EventArgs.Empty);
        }
    }
}
