/*
 * Compares two sequences as multisets, so both must hold the same elements the same number of
 * times, in any order. A null sequence counts as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.Common.Extensions
{
    public static class CollectionExtensions
    {
        public static bool UnorderedEqual<T>(this IEnumerable<T> a, IEnumerable<T> b)
        {
            // Inputs that are already an IList are used as they are, and anything else is
            // materialised once so that Count and the loops do not enumerate it again.
            var list1 = b as IList<T> ?? b?.ToList() ?? new List<T>();
            var list2 = a as IList<T> ?? a?.ToList() ?? new List<T>();
            
            if (list2.Count != list1.Count)
                return false;

            // Counts each element of a with the default equality of T, so null elements would make
            // the dictionary lookups throw.
            var cnts = new Dictionary<T, int>();
            foreach (var s in list2)
            {
                if (cnts.TryGetValue(s, out var count))
                {
                    cnts[s] = count + 1;
                }
                else
                {
                    cnts.Add(s, 1);
                }
            }

            foreach (var s in list1)
            {
                if (cnts.TryGetValue(s, out var count))
                {
                    // A zero count means b holds more copies of s than a does: for a = {x, y} and
                    // b = {x, x}, this fails at the second x.
                    if (count == 0)
                    {
                        return false;
                    }
                    cnts[s] = count - 1;
                }
                else
                {
                    return false;
                }
            }

            return cnts.Values.All(v => v == 0);
        }
    }
}
