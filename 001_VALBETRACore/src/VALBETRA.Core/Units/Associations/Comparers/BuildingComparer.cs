/*
 * Orders buildings with nulls first and demo buildings last. The rest are ordered by
 * AssociationType and then by AssociationName, compared ordinally.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Comparers
{
    public class BuildingComparer : IComparer<BuildingsPOCO>
    {
        public static IComparer<BuildingsPOCO> Instance { get; }
            = new BuildingComparer();

        public int Compare(BuildingsPOCO x, BuildingsPOCO y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Demo checks come before the type and name comparison, so a demo building sorts after
            // every non-demo one. When both are demo, x is reported as the greater.
            if (x.IsDemo)
            {
                return 1;
            }

            if (y.IsDemo)
            {
                return -1;
            }

            return x.AssociationType == y.AssociationType
                ? string.Compare(x.AssociationName, y.AssociationName, StringComparison.Ordinal)
                : x.AssociationType.CompareTo(y.AssociationType);
        }
    }
}
