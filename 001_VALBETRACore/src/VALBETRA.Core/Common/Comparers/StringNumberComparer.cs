/*
 * Sorts strings in natural order. Each string is cut into alternating runs of digits and
 * non-digits, and the runs are compared in pairs. A pair of digit runs is compared as numbers; any
 * other pair is compared by Ukrainian culture rules. The first unequal pair decides the result,
 * and if every pair ties, the longer whole string sorts later.
 */
using System.Collections.Generic;
using System.Globalization;

namespace VALBETRA.Core.Common.Comparers
{
    public class StringNumberComparer : IComparer<string>
    {
        public static IComparer<string> Instance { get; } = new StringNumberComparer();

        public int Compare(string x, string y)
        {
            // A null x sorts before anything, including a null y, so Compare(null, null) returns
            // -1 rather than 0.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            var s1 = x;
            var s2 = y;

            var len1 = s1.Length;
            var len2 = s2.Length;
            var marker1 = 0;
            var marker2 = 0;

            // Each pass takes one run from each string. For example, "a10" vs "a9" ties on "a",
            // then compares 10 with 9 and returns a positive value, so "a9" sorts first.
            while (marker1 < len1 && marker2 < len2)
            {
                var ch1 = s1[marker1];
                var ch2 = s2[marker2];

                var space1 = new char[len1];
                var loc1 = 0;

                var space2 = new char[len2];
                var loc2 = 0;

                // The first char of a run fixes its kind, and the run ends at the first char of
                // the other kind or at the end of the string.
                do
                {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 >= len1)
                    {
                        break;
                    }

                    ch1 = s1[marker1];
                }
                while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 >= len2)
                    {
                        break;
                    }

                    ch2 = s2[marker2];
                }
                while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                var str1 = new string(space1);
                var str2 = new string(space2);

                int result;

                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                {
                    // A digit run too large for a long makes long.Parse throw, and the exception
                    // propagates out of Compare.
                    var thisNumericChunk = long.Parse(str1);
                    var thatNumericChunk = long.Parse(str2);
                    result = thisNumericChunk.CompareTo(thatNumericChunk);
                }
                else
                {
                    result = string.Compare(str1, str2, new CultureInfo("uk-UA"), CompareOptions.None);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            // Reached when either string runs out with all paired runs equal, and compares the
            // full lengths. For example, "a01" vs "a1" ties on 1 and returns 3 - 2 = 1.
            return len1 - len2;
        }
    }
}
