/*
 * Orders short variants by Name, compared by ordinal code point, and a null x sorts before y.
 */
using System;
using System.Collections.Generic;

using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class ShortVariantsComparer : IComparer<ShortVariantPOCO>
    {
        public static IComparer<ShortVariantPOCO> Instance { get; } = new ShortVariantsComparer();

        public int Compare(ShortVariantPOCO? x, ShortVariantPOCO? y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // string.Compare accepts null names and places a null name before any non-null name.
            return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
        }
    }
    
}
