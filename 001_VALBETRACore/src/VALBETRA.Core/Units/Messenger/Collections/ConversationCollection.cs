/*
 * Keeps a list of conversation items in the order given by a supplied comparer, and merges
 * incoming conversation data into it for a bindable view. HandleRange takes the incoming
 * conversations and filters them by an optional search text. It then either bulk-loads an empty
 * list or inserts new items at their sorted position and moves or updates changed ones. Changes
 * after construction are queued onto the main thread and run under one shared lock. The
 * constructor taking items fills the list directly, while the one taking conversations goes
 * through HandleRange.
 */
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.Units.Messenger.Collections
{
    public class ConversationCollection : MvvmCross.ViewModels.MvxObservableCollection<ConversationPOCO>
    {
        /// <summary>
        /// Defines the sort order; every sort and binary search here uses it, so the list must
        /// already be in this order for insert positions to be right.
        /// </summary>
        private IComparer<ConversationPOCO> _comparare;
        public ConversationCollection(IComparer<ConversationPOCO> comparable) : this
            (
                  new List<ConversationPOCO>(),
                  comparable
            )
        {
        }
        /// <summary>
        /// Taken by every queued change and by Search, so Search never enumerates while a batch is
        /// being applied.
        /// </summary>
        private readonly object _locker = new object();

        public ConversationCollection
            (
                IEnumerable<ConversationPOCO> collection,
                IComparer<ConversationPOCO> comparable
            )
        {
            _comparare = comparable;

            SortAndInsertPOCO(collection.ToList());
        }
        public ConversationCollection
            (
                IEnumerable<Conversation> collection,
                IComparer<ConversationPOCO> comparable
            )
        {
            _comparare = comparable;

            HandleRange(collection, string.Empty);
        }

        public bool HandleRange(IEnumerable<Conversation> list, string searchQuery)
        {

            // Matching is a case-insensitive substring test on Name or LastMessage; for the query
            // "bob", a conversation named "Bobby" passes.
            if (!string.IsNullOrWhiteSpace(searchQuery))
            {
                list = list.Where(x => x.Name?.ToLower().Contains(searchQuery.ToLower()) == true
                || x.LastMessage?.ToLower().Contains(searchQuery.ToLower()) == true);
                // Existing items that no longer match are removed, so the list shows only search
                // hits; this removal is queued even when no incoming conversation matches.
                var oldConversationsIds = new List<string>(this.Where(x => x.Name?.ToLower().Contains(searchQuery.ToLower()) != true
                && x.LastMessage?.ToLower().Contains(searchQuery.ToLower()) != true).Select(x => x.Id));

                RemoveConversations(oldConversationsIds);
            }

            // Materialized once so the filter is not re-run by Any and by the later loops.
            var conversations = list as IList<Conversation> ?? list.ToList();

            if (!conversations.Any())
                return false;

            // The return value is decided before this queued work runs, so true only means there
            // was input to merge.
            InvokeOnMainThread(() =>
           {
               lock (_locker)
               {
                   // An empty list receiving two or more conversations is sorted once and added as
                   // one range.
                   if (TryToInsertAll(conversations))
                       return;

                   foreach (var conversation in conversations)
                   {
                       var foundItem = this.FirstOrDefault(x => x.Equals(conversation));

                       if (foundItem is null)
                       {
                           var newItemPOCO = new ConversationPOCO(conversation);

                           // A negative result is the complement of the insertion point, so -3
                           // inserts at index 2.
                           var insertIndex = this.BinarySearch(newItemPOCO, _comparare);

                           if (insertIndex < 0 && ~insertIndex <= this.Count())
                           {
                               Insert(~insertIndex, newItemPOCO);
                           }

                           continue;
                       }
                       // An existing item is changed only when it reports that the new data
                       // differs.
                       if (foundItem.NeedUpdate(conversation))
                       {
                           FindAndInsertItem(foundItem, conversation);
                       }
                   }
               }
           });

            return true;

        }

        public IEnumerable<ConversationPOCO> Search(Func<ConversationPOCO, bool> predicate)
        {
            lock (_locker)
            {
                // Returns a copy so callers can enumerate it after the lock is released.
                return this.Where(predicate).ToList();
            }
        }

        public void RefreshItem(ConversationPOCO obj)
        {
            InvokeOnMainThread(() =>
            {
                lock (_locker)
                {
                    int oldIndex = IndexOf(obj);
                    if (oldIndex == -1)
                        return;
                    // Removed first so the binary search runs over a list that is still sorted
                    // without the changed item.
                    RemoveAt(oldIndex);
                    int insertIndex = this.BinarySearch(obj, _comparare);
                    if (insertIndex < 0)
                        Insert(~insertIndex, obj);
                }
            });
        }
        public void RemoveConversations(IEnumerable<string> conversationIds)
        {
            InvokeOnMainThread(() =>
            {
                lock (_locker)
                {
                    foreach (var id in conversationIds)
                    {
                        var item = this.FirstOrDefault(x => x.Id == id);

                        if (item != null)
                            Remove(item);

                    }

                }
            }
           );
        }
        /// <summary>
        /// Hides the base Clear, so only calls made through this type are queued to the main thread
        /// and locked.
        /// </summary>
        public new void Clear()
        {
            InvokeOnMainThread(() =>
            {
                lock (_locker)
                    base.Clear();
            });
        }

        private bool TryToInsertAll(IEnumerable<Conversation> list)
        {
            var source = list as IList<Conversation> ?? list.ToList();

            // A single conversation falls back to the per-item path in HandleRange.
            if (!this.Any() && source.Count > 1)
            {
                SortAndInsertPOCO(source.Select(x => new ConversationPOCO(x)).ToList());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs unlocked from the item constructor and under the lock from TryToInsertAll.
        /// </summary>
        private void SortAndInsertPOCO(List<ConversationPOCO> list)
        {

            list.Sort(_comparare);

            AddRange(list);
        }

        private void FindAndInsertItem(ConversationPOCO foundItem, Conversation conversation)
        {
            var oldPositionIndex = IndexOf(foundItem);

            // When the position is unaffected, the existing object is updated in place and keeps
            // its slot in the list.
            if (IsIndexWontChange(oldPositionIndex, foundItem, conversation))
            {
                foundItem.UpdateCurrentConversation(conversation);
                return;
            }
            RemoveAt(oldPositionIndex);

            ConversationPOCO newItemPOCO;
            // A new item is built from the conversation rather than reusing the removed one.
            newItemPOCO = new ConversationPOCO(conversation);

            var insertIndex = this.BinarySearch(newItemPOCO, _comparare);

            if (insertIndex < 0)
                Insert(~insertIndex, newItemPOCO);
        }

        private bool IsIndexWontChange(int oldIndex, ConversationPOCO foundItem, Conversation conversation)
        {
            // && binds tighter than ||, so this is true when the item is first and gets a later
            // time, or when the time is unchanged and not null. At index 0, a time going from 100
            // to 150 gives true; at index 2, the same change gives false and the item is moved.
            if (oldIndex == 0 && (foundItem.LastMessageUnixTime < conversation.LastMessageTime
                && conversation.LastMessageTime != null)
                || foundItem.LastMessageUnixTime == conversation.LastMessageTime
                && conversation.LastMessageTime != null)
                return true;

            return false;
        }

    }

}
