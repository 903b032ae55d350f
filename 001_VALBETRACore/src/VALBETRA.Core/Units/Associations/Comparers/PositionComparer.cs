/*
 * Orders positions by Position and then by FullName, compared ordinally. Nulls come first, and the
 * private constructor means Instance is the only way to get the comparer.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Comparers
{
    public class PositionComparer : IComparer<PositionPOCO>
    {
        private PositionComparer()
        {
        }

        public static IComparer<PositionPOCO> Instance { get; }
            = new PositionComparer();

        public int Compare(PositionPOCO x, PositionPOCO y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // The position decides the order, and the full name only breaks ties between equal or
            // both-empty positions.
            int result = CompareLine2(x.Position, y.Position);
            if (result != 0)
            {
                return result;
            }

            return string.Compare(x.FullName, y.FullName, StringComparison.Ordinal);
        }

        /// <summary>
        /// Empty or null positions sort after filled ones. For example, ("", "Chair") gives 1 and
        /// ("Chair", "") gives -1. Two filled positions are compared by
        /// StringNumberComparer.Instance.
        /// </summary>
        private int CompareLine2(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
            {
                return 0;
            }

            if (string.IsNullOrEmpty(s1))
            {
                return 1;
            }

            if (string.IsNullOrEmpty(s2))
            {
                return -1;
            }

            return StringNumberComparer.Instance.Compare(s1, s2);
        }
    }
}
