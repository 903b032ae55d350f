/*
 * Orders apartments by AssociationType first and then by AssociationName. A null argument is
 * placed before the other one.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Comparers
{
    public class ApartmentComparer : IComparer<ApartmentPOCO>
    {
        public static IComparer<ApartmentPOCO> Instance { get; }
            = new ApartmentComparer();

        public int Compare(ApartmentPOCO x, ApartmentPOCO y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Names are compared ordinally by character code. For the same type, "B" sorts before
            // "a" because uppercase letters have lower codes.
            return x.AssociationType == y.AssociationType
                ? string.Compare(x.AssociationName, y.AssociationName, StringComparison.Ordinal)
                : x.AssociationType.CompareTo(y.AssociationType);
        }
    }
}
