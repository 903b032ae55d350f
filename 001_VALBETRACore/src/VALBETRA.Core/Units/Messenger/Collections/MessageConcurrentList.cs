/*
 * Keeps a lock-guarded, sorted observable list of chat message items and merges batches of
 * incoming message entities into it, with new newer-than-head items placed at index 0. HandleRange
 * is the entry point. It serializes callers with a semaphore and switches to the main thread on
 * iOS. Under the lock it then either builds the whole list at once when the list is empty, or
 * inserts and updates items one by one. After each change, the WithHeadBubble flags of an item and
 * its neighbours are recomputed from sender and content type. MessageToReset, announced by a
 * property change, names the single item observers should redraw.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Comparers;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Extensions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Messenger.Collections
{
	public class MessageConcurrentList : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// Used for the initial sort and for every BinarySearch, so the collection must stay
		/// ordered by it.
		/// </summary>
		private readonly IComparer<MessagePOCO> _comparare;
		private readonly object _lockObj = new();

		private BaseObservableCollection<MessagePOCO> _collection;
		/// <summary>
		/// Lets only one HandleRange run at a time. Unlike the lock, it can be held across the
		/// awaited main-thread dispatch.
		/// </summary>
		private SemaphoreSlim _blocker = new(1);
		private Func<MessagePOCO, List<ActionTypeEnum>> _getMessageActionsFunc;

		/// <summary>
		/// The lock covers only reading the reference. Callers get the live collection, not a copy.
		/// </summary>
		public IList<MessagePOCO> Source
		{
			get
			{
				lock (_lockObj)
				{
					return _collection;
				}
			}
		}
		public MessagePOCO MessageToReset { get; set; }
		/// <summary>
		/// The collection stays null until the first non-empty batch reaches InsertAll.
		/// </summary>
		public MessageConcurrentList(IComparer<MessagePOCO> comparable, Func<MessagePOCO, List<ActionTypeEnum>> getMessageActionsFunc)
		{
			_getMessageActionsFunc = getMessageActionsFunc;
			_comparare = comparable;
		}

		/// <summary>
		/// Sorts the caller's list in place before wrapping it, and leaves the actions function
		/// unset.
		/// </summary>
		public MessageConcurrentList(List<MessagePOCO> items, IComparer<MessagePOCO> comparable)
		{
			lock (_lockObj)
			{
				_comparare = comparable;
				items.Sort(comparable);
				_collection = new BaseObservableCollection<MessagePOCO>(items);
			}
		}

		public List<ConversationProfile> Members { get; set; }

		public ConversationEntity Conversation { get; set; }

		public async Task HandleRange(List<MessageEntity> list)
		{
			await _blocker.WaitAsync();
			try
			{
				// On iOS the merge runs on the main thread, elsewhere on the calling thread. In
				// both cases it runs inside the lock.
				if (Mvx.IoCProvider.Resolve<PlatformAbstractions.IPlatformService>().Platform == Common.Enums.DevicePlatform.Ios)
				{
					await InvokeOnMainThreadAsync(() => { lock (_lockObj) ProcessMessages(list); });
				}
				else
				{
					lock (_lockObj) ProcessMessages(list);
				}
			}
			finally
			{
				_blocker.Release();
			}

		}

		private void ProcessMessages(List<MessageEntity> list)
		{
			if (list == null || !list.Any())
			{
				return;
			}

			// Date entries derived from the batch are appended to the same list, so they are
			// merged like ordinary messages.
			list.AddRange(list.GetDateMessages());
			if (_collection == null || _collection.Count == 0)
			{
				InsertAll(list);
				return;
			}

			_collection.EventsSuppressed = true;
			// The last regular entry and its flag are captured before merging, so a flag change
			// caused by neighbouring inserts can be announced at the end.
			var lastMessage = _collection
				.LastOrDefault(x => x.MessageType != ContentType.DATE
					&& x.MessageType != ContentType.SYSTEM);
			var lastMessageWithBubble = lastMessage?.WithHeadBubble;
			foreach (var message in list)
			{
				// Existing items are matched by creation time alone.
				var foundItem = _collection.FirstOrDefault(x => x.CreateTimeUnix == message.CreateTime);
				if (foundItem == null)
				{
					var item = new MessagePOCO(message,
						Members.FirstOrDefault(x => x.Id == message.SenderId),
						Conversation.Type != ConversationType.PERSONAL,
						_getMessageActionsFunc);
					// A message newer than the head goes straight to index 0 without a search.
					if (_collection.Count == 0 || item.CreateTimeUnix > _collection.ElementAt(0).CreateTimeUnix)
					{
						InsertItem(0, item);
					}
					else
					{
						// A non-negative result means an equal item already exists, so the message
						// is skipped. Otherwise the complement is the insertion point: a slot
						// between indexes 2 and 3 returns -4, and ~(-4) = 3.
						var newIndex = _collection.BinarySearch(item, _comparare);
						if (newIndex >= 0)
						{
							continue;
						}
						newIndex = ~newIndex;
						if (newIndex > _collection.Count)
						{
							continue;
						}
						InsertItem(newIndex, item);
					}
					continue;
				}
				// Known messages change only when NeedUpdate reports a difference.
				if (foundItem.NeedUpdate(message))
					FindAndInsertItem(foundItem, message);
			}

			if (lastMessageWithBubble.HasValue)
			{
				if (lastMessage.WithHeadBubble != lastMessageWithBubble.Value)
				{
					MessageToReset = lastMessage;
					RaisePropertyChanged(nameof(MessageToReset));
				}
			}
			_collection.EventsSuppressed = false;
		}

		/// <summary>
		/// Removes the first item equal to each given one and ignores items that are absent.
		/// </summary>
		public void RemoveRange(IEnumerable<MessagePOCO> list)
		{
			lock (_lockObj)
			{
				_collection.EventsSuppressed = true;
				foreach (var item in list)
				{
					var foundItem = _collection.FirstOrDefault(x => x.Equals(item));
					if (foundItem != null)
					{
						var index = _collection.IndexOf(foundItem);
						_collection.RemoveAt(index);
					}
				}
				_collection.EventsSuppressed = false;
			}
		}

		public void RemoveRange(IEnumerable<string> messageIds)
		{
			lock (_lockObj)
			{
				_collection.EventsSuppressed = true;
				foreach (var item in messageIds)
				{
					var foundItem = _collection.FirstOrDefault(x => x.Id == item);
					if (foundItem != null)
					{
						var index = _collection.IndexOf(foundItem);
						_collection.RemoveAt(index);
					}
				}
				_collection.EventsSuppressed = false;
			}
		}

		public void Remove(MessagePOCO message)
		{
			lock (_lockObj)
			{
				_collection.Remove(message);

			}
		}

		public void Clear()
		{
			// Checked before the lock, so clearing a list that never received messages does
			// nothing.
			if (_collection == null) return;
			lock (_lockObj)
			{
				_collection.Clear();

			}
		}

		public MessagePOCO this[int index]
		{
			get
			{
				lock (_lockObj)
				{
					return _collection.ElementAt(index);
				}
			}
		}

		/// <summary>
		/// Does not take the lock.
		/// </summary>
		public void RefreshItem(int index, MessagePOCO message) => _collection.RefreshItem(index, message);

		private void InsertItem(int newIndex, MessagePOCO certainObj)
		{
			_collection.Insert(newIndex, certainObj);
			// Recomputes the flags of the new item and its neighbour at index-1.
			UpdatePreviousMessageIfNeed(newIndex, certainObj);
		}

		/// <summary>
		/// Builds the full list in one pass and swaps in a new instance. On any exception the error
		/// is logged and the old collection is kept.
		/// </summary>
		private void InsertAll(IEnumerable<MessageEntity> list)
		{
			try
			{
				// Duplicates are dropped with MessageEqualityComparer. Members may be null here.
				var col = list.Distinct(MessageEqualityComparer.Instance)
					.Select(x => new MessagePOCO(x,
						Members?.FirstOrDefault(y => y?.Id == x?.SenderId),
						Conversation.Type != ConversationType.PERSONAL,
						_getMessageActionsFunc))
					.ToList();
				col.Sort(_comparare);
				for (int i = 0; i < col.Count; i++)
				{
					// A date entry makes the item just before it a head.
					if (i > 0 && col[i].MessageType == ContentType.DATE)
					{
						col[i - 1].WithHeadBubble = true;
					}
					else if (i == 0 && col.Count == 2)
					{
						col[i].WithHeadBubble = true;
					}
					else if (i == 0 && col.Count > 1)
					{
						// The first item is a head when the next one is a date or system entry or
						// comes from another sender.
						col[i].WithHeadBubble = (col[i + 1].MessageType == ContentType.DATE
							|| col[i + 1].MessageType == ContentType.SYSTEM
							|| col[i + 1].SenderId != col[i].SenderId);
					}
					else if (i < col.Count - 1)
					{
						// Middle items take their flag from the following item. The last item's
						// own flag is never set in this loop.
						UpdatePreviousMessageIfNeed(col[i + 1], col[i]);
					}
				}
				_collection = new BaseObservableCollection<MessagePOCO>(col);
				// The instance was replaced, so observers of Source must rebind.
				RaisePropertyChanged(nameof(Source));
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger<MessageConcurrentList>>().Log(LogLevel.Error, e, nameof(InsertAll));
			}
		}

		/// <summary>
		/// The branch depends on the incoming status, the stored status and the edit time.
		/// </summary>
		private void FindAndInsertItem(MessagePOCO foundItem, MessageEntity message)
		{
			var index = _collection.IndexOf(foundItem);
			// A removal is shown in place: the item is marked for reset, updated, and its
			// neighbours' flags are recomputed. A Reset notification then reloads the view.
			if (message.Status == MessageStatus.REMOVED)
			{
				MessageToReset = foundItem;
				RaisePropertyChanged(nameof(MessageToReset));
				foundItem.Update(message);
				// If the search finds the item, ~newIndex is negative and the flag update returns
				// without changes.
				var newIndex = _collection.BinarySearch(foundItem, _comparare);
				UpdatePreviousMessageIfNeed(~newIndex, foundItem);
				_collection.InvokeCollectionChange(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
			else if (foundItem.Status == MessageStatus.FAILED)
			{
				// A stored failed message is updated and moved to the top.
				foundItem.Update(message);
				_collection.Move(index, 0);
				UpdatePreviousMessageIfNeed(0, foundItem);
			}
			else if (foundItem.CreateTimeUnix == message.CreateTime)
			{
				// Only a changed edit time takes the reset path. Otherwise the item is updated
				// quietly.
				if (foundItem.EditTimeUnix != message.EditTime)
				{
					MessageToReset = foundItem;
					RaisePropertyChanged(nameof(MessageToReset));
					foundItem.Update(message);
					var newIndex = _collection.BinarySearch(foundItem, _comparare);
					UpdatePreviousMessageIfNeed(~newIndex, foundItem);
					_collection.InvokeCollectionChange(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
				else
				{
					foundItem.Update(message);
				}
			}
			else
			{
				var item = new MessagePOCO(message,
					Members.FirstOrDefault(x => x.Id == message.SenderId),
					Conversation.Type != ConversationType.PERSONAL,
					_getMessageActionsFunc);
				// The old item is removed before the search, so the fresh item's insertion point
				// is computed without it.
				_collection.RemoveAt(index);
				foundItem.Update(message);
				var newIndex = _collection.BinarySearch(item, _comparare);
				_collection.Insert(~newIndex, item);
				UpdatePreviousMessageIfNeed(~newIndex, foundItem);
			}
		}

		/// <summary>
		/// Ignores indexes outside the list and logs exceptions as warnings instead of throwing.
		/// </summary>
		private void UpdatePreviousMessageIfNeed(int currentItemIndex, MessagePOCO certainObj)
		{
			if (currentItemIndex < 0 || currentItemIndex >= _collection.Count)
				return;

			try
			{
				// At the last index the item is a head unless it is a date or system entry. Its
				// neighbour at index-1 becomes a head when the sender changes or this item is a
				// system entry.
				if (currentItemIndex == _collection.Count - 1)
				{
					certainObj.WithHeadBubble = certainObj.MessageType != ContentType.DATE
						&& certainObj.MessageType != ContentType.SYSTEM;
					_collection[currentItemIndex - 1].WithHeadBubble = certainObj.SenderId != _collection[currentItemIndex - 1].SenderId
						|| certainObj.MessageType == ContentType.SYSTEM;
					return;
				}
				else if (currentItemIndex == 0)
				{
					if (_collection.Count == 1)
					{
						certainObj.WithHeadBubble = certainObj.MessageType != ContentType.DATE
							&& certainObj.MessageType != ContentType.SYSTEM;
						return;
					}

					// At index 0 only the neighbour at index 1 is consulted.
					certainObj.WithHeadBubble = _collection[1].SenderId != certainObj.SenderId
						|| _collection[1].MessageType == ContentType.SYSTEM;
					return;
				}
				// Example: A (sender 1) at 4, new B (sender 2) at 5, C (sender 2) at 6. B gets
				// false because C has the same sender. A gets true because B's sender differs.
				certainObj.WithHeadBubble = _collection[currentItemIndex + 1].SenderId != certainObj.SenderId
					|| _collection[currentItemIndex + 1].MessageType == ContentType.SYSTEM;
				_collection[currentItemIndex - 1].WithHeadBubble = certainObj.SenderId != _collection[currentItemIndex - 1].SenderId
					|| certainObj.MessageType == ContentType.SYSTEM;
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger<MessageConcurrentList>>().Log(LogLevel.Warning, e, nameof(UpdatePreviousMessageIfNeed));
			}
		}

		/// <summary>
		/// Used by InsertAll, with prevItem being the element that follows the current one. A date
		/// or system entry there makes the current item a head and clears prevItem's flag.
		/// </summary>
		private void UpdatePreviousMessageIfNeed(MessagePOCO prevItem, MessagePOCO certainObj)
		{
			if (prevItem.MessageType == ContentType.DATE
				|| prevItem.MessageType == ContentType.SYSTEM)
			{
				certainObj.WithHeadBubble = true;
				prevItem.WithHeadBubble = false;
			}
			else
			{
				certainObj.WithHeadBubble = prevItem.SenderId != certainObj.SenderId;
			}
		}
	}

}
