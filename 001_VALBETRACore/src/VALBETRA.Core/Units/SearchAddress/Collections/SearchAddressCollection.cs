using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.SearchAddress.Collections
{
    /// <summary>
    /// The list of the address search: the answers of two searches arrive in any order and are changed on the UI thread.
    /// </summary>
    public class SearchAddressCollection<T> : MvxObservableCollection<T>
    {
        public Task ClearOnMainThread()
        {
            return OnMainThread(Clear);
        }

        public Task AddRangeOnMainThread(IEnumerable<T> items)
        {
            var list = items.ToList();

            return OnMainThread(() => AddRange(list));
        }

        /// <summary>
        /// Puts the items at the top of the list, in their own order.
        /// </summary>
        public Task ReverseInsertRangeOnMainThread(IEnumerable<T> items)
        {
            var list = items.ToList();

            return OnMainThread(() =>
            {
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    Insert(0, list[i]);
                }
            });
        }

        private Task OnMainThread(Action action)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            InvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    done.TrySetResult(true);
                }
                catch (Exception exception)
                {
                    done.TrySetException(exception);
                }
            });

            return done.Task;
        }
    }
}
