/*
 * Binary-searches a list that must already be sorted by the given comparer, narrowing a closed
 * lo..hi window until it empties, and returns a bitwise-complemented index.
 */
using System;
using System.Collections.Generic;

namespace VALBETRA.Core.Common.Extensions
{
    public static class BinarySearchExtensions
    {
        public static int BinarySearch<T>(this IList<T> items, T value, IComparer<T> comparer)
        {
            return BinarySearch(items, 0, items.Count, value, comparer);
        }
        
        private static int BinarySearch<T>(this IList<T> items, int startIndex, int length, T value,
            IComparer<T> comparer)
        {
            var lo = startIndex;
            var hi = startIndex + length - 1;

            while (lo <= hi)
            {
                // Taking the midpoint as lo plus half the gap avoids computing lo + hi, which
                // could overflow int.
                var mid = lo + ((hi - lo) >> 1);
                var c = comparer.Compare(items[mid], value);
                if (c == 0)
                {
                    return ~mid;
                }

                if (c < 0)
                {
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }

            // On a miss lo is the insertion point: for [1, 3, 5] and value 4, lo ends at 2 and the
            // result is ~2 = -3.
            return ~lo;
        }
    }
}
