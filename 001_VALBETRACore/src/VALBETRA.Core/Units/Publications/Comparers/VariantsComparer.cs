/*
 * Orders variants by Title, compared by ordinal code point, and a null x sorts first.
 */
using System;
using System.Collections.Generic;

using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class VariantsComparer : IComparer<VariantPOCO>
    {
        public static IComparer<VariantPOCO> Instance { get; } = new VariantsComparer();

        public int Compare(VariantPOCO? x, VariantPOCO? y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // An ordinal comparison is case-sensitive and does not depend on the current culture.
            return string.Compare(x.Title, y.Title, StringComparison.Ordinal);
        }
    }
}
