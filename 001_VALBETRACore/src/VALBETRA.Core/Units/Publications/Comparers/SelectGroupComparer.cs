/*
 * Orders conversation types so that CUSTOM always comes last. Any other pair is ordered by
 * descending enum value. Both group comparers use it.
 */
using System.Collections.Generic;

using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class SelectGroupComparer : IComparer<ConversationType>
    {
        public static IComparer<ConversationType> Instance { get; } = new SelectGroupComparer();

        public int Compare(ConversationType x, ConversationType y)
        {
            if (x == y)
            {
                return 0;
            }

            if (x == ConversationType.CUSTOM)
            {
                return 1;
            }

            if (y == ConversationType.CUSTOM)
            {
                return -1;
            }
            
            // Enum CompareTo compares the underlying values, and swapping x and y puts the higher
            // value first.
            return y.CompareTo(x);
        }
    }
}
