/*
 * Orders groups by conversation type through SelectGroupComparer, so CUSTOM groups come last.
 * Groups of the same type are ordered by name. It matches GroupForCreatePublicationComparer except
 * that selection state is ignored, and a null x sorts first.
 */
using System;
using System.Collections.Generic;

using VALBETRA.Core.Units.Messenger.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class ShortGroupsComparer : IComparer<ShortGroupPOCO>
    {
        public static IComparer<ShortGroupPOCO> Instance { get; } = new ShortGroupsComparer();

        public int Compare(ShortGroupPOCO? x, ShortGroupPOCO? y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            if (x.ConversationType == y.ConversationType)
            {
                // Within one type, names are compared by ordinal code point, which is
                // case-sensitive and independent of culture.
                return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
            }

            return SelectGroupComparer.Instance.Compare(x.ConversationType, y.ConversationType);
        }
    }
}
