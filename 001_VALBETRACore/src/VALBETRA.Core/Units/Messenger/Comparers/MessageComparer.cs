/*
 * Orders messages by server receive time, newest first, and places null messages after real ones.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models.POCO;

namespace VALBETRA.Core.Units.Messenger.Comparers
{
    public class MessageComparer : IComparer<MessagePOCO>
    {
        public static IComparer<MessagePOCO> Instance { get; } = new MessageComparer();

        public int Compare(MessagePOCO x, MessagePOCO y)
        {
            // When y is null, x goes before it. This check comes first, so a null y wins even when
            // x is also null.
            if (y == null)
            {
                return -1;
            }

            if (x == null)
            {
                return 1;
            }

            // Comparing y to x gives descending order: a message received at 500 sorts ahead of
            // one received at 300.
            return y.ServerReceiveTime.CompareTo(x.ServerReceiveTime);
        }
    }
}
