/*
 * Orders comments newest first by CreateTime and places a non-null comment before a null one.
 */
using System.Collections.Generic;

using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class CommentComparer : IComparer<CommentPOCO>
    {
        public static IComparer<CommentPOCO> Instance { get; } = new CommentComparer();

        public int Compare(CommentPOCO? x, CommentPOCO? y)
        {
            if (y == null)
            {
                return -1;
            }

            if (x == null)
            {
                return 1;
            }

            // The operands are reversed to sort in descending order: if x was created at 10:00 and
            // y at 09:00, y.CompareTo(x) is negative, so x comes first.
            return y.CreateTime
                .CompareTo(x.CreateTime);
        }
    }
}
