/*
 * Orders conversations newest first for sorting. The date used is the time of the last message, or
 * the update time when there has been no message yet.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models.POCO;

namespace VALBETRA.Core.Units.Messenger.Comparers
{
	public class ConversationComparer : IComparer<ConversationPOCO>
	{
		public static IComparer<ConversationPOCO> Instance { get; } = new ConversationComparer();

		public int Compare(ConversationPOCO x, ConversationPOCO y)
		{
			// A null x sorts before any other conversation.
			if(x == null)
			{
				return -1;
			}
			if (y == null)
			{
				return 1;
			}

			// Falls back to UpdateTime whenever LastMessageUnixTime is zero or negative.
			var xDate = x.LastMessageUnixTime > 0 ? x.LastMessageUnixTime : x.UpdateTime;
			var yDate = y.LastMessageUnixTime > 0 ? y.LastMessageUnixTime : y.UpdateTime;
			// The order is reversed, so the newest comes first: with xDate 200 and yDate 100, the
			// result is 100.CompareTo(200) = -1, and x goes before y.
			return yDate.CompareTo(xDate);
		}
	}
}
