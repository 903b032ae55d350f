using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Common.Collections
{
    /// <summary>
    /// A list of view items kept sorted by a comparer, merged from models: a new model is inserted in its place,
    /// a changed one is updated and moved, an unchanged one stays.
    /// </summary>
    /// <typeparam name="TPoco">The view item.</typeparam>
    /// <typeparam name="T">The model it shows.</typeparam>
    public class RangedCollection<TPoco, T> : MvxObservableCollection<TPoco>
        where TPoco : RangedCollectionPOCO<T>, new()
    {
        private readonly IComparer<TPoco> _comparer;
        private readonly object _locker = new object();

        public RangedCollection(IComparer<TPoco> comparer)
        {
            _comparer = comparer;
        }

        public RangedCollection(IEnumerable<T> items, IComparer<TPoco> comparer) : this(comparer)
        {
            AddSorted(items.Select(CreateItem));
        }

        public RangedCollection(IEnumerable<TPoco> items, IComparer<TPoco> comparer) : this(comparer)
        {
            AddSorted(items);
        }

        /// <summary>
        /// Merges <paramref name="items"/> into the list.
        /// </summary>
        public Task HandleRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return Task.CompletedTask;
            }

            return MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(() =>
            {
                lock (_locker)
                {
                    var list = items.ToList();
                    if (Count == 0 && list.Count > 1)
                    {
                        AddSorted(list.Select(CreateItem));
                        return;
                    }

                    foreach (var item in list)
                    {
                        var foundItem = this.FirstOrDefault(x => x.Equals(item));
                        if (foundItem == null)
                        {
                            InsertSorted(CreateItem(item));
                            continue;
                        }

                        if (foundItem.NeedUpdate(item))
                        {
                            foundItem.Init(item);
                            RefreshItem(foundItem);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Puts <paramref name="item"/> back in its place after it changed.
        /// </summary>
        public void RefreshItem(TPoco item)
        {
            lock (_locker)
            {
                var oldIndex = IndexOf(item);
                if (oldIndex == -1)
                {
                    return;
                }

                RemoveAt(oldIndex);
                InsertSorted(item);
            }
        }

        /// <summary>
        /// Removes the items whose ids are in <paramref name="ids"/>.
        /// </summary>
        public Task Remove(IEnumerable<string> ids)
        {
            var idList = ids.ToList();
            return Remove(x => idList.Contains(x.Id));
        }

        /// <summary>
        /// Removes the items that match <paramref name="predicate"/>.
        /// </summary>
        public Task Remove(System.Func<TPoco, bool> predicate)
        {
            return MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(() =>
            {
                lock (_locker)
                {
                    foreach (var item in this.Where(predicate).ToList())
                    {
                        base.Remove(item);
                    }
                }
            });
        }

        private static TPoco CreateItem(T model)
        {
            var item = new TPoco();
            item.Init(model);
            return item;
        }

        private void AddSorted(IEnumerable<TPoco> items)
        {
            var list = items.ToList();
            list.Sort(_comparer);
            AddRange(list);
        }

        private void InsertSorted(TPoco item)
        {
            var index = this.BinarySearch(item, _comparer);
            Insert(index < 0 ? ~index : index, item);
        }
    }
}
