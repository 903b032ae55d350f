/*
 * Decides message equality by server receive time alone, so entities with different Ids can count
 * as equal.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Messenger.Entities;

namespace VALBETRA.Core.Units.Messenger.Comparers
{
	public class MessageEqualityComparer : IEqualityComparer<MessageEntity>
	{
		public static IEqualityComparer<MessageEntity> Instance { get; } = new MessageEqualityComparer();

		public bool Equals(MessageEntity x, MessageEntity y)
		{
			// Two nulls are not equal, and neither is a null compared with a message.
			return y != null && x != null && x.ServerReceiveTime == y.ServerReceiveTime;
		}

		public int GetHashCode(MessageEntity obj)
		{
			// Every entity gets the same hash, so hash-based collections call Equals for each
			// candidate.
			return 0;
		}
	}
}
