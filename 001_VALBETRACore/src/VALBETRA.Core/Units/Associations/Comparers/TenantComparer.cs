/*
 * Orders tenants with nulls first, then the user's own profile, then the others by full name
 * compared ordinally.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Comparers
{
    public class TenantComparer : IComparer<TenantPOCO>
    {
        public TenantComparer() { }

        public static IComparer<TenantPOCO> Instance { get; }
            = new TenantComparer();
        
        public int Compare(TenantPOCO x, TenantPOCO y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }
            
            // The own profile wins as soon as x has it. If both x and y are own profiles, x is
            // still reported as smaller.
            if (x.OwnProfile)
            {
                return -1;
            }
            if (y.OwnProfile)
            {
                return 1;
            }

            // A null name is treated as empty, so it sorts before any non-empty name.
            string xName = x.FullName ?? "";
            string yName = y.FullName ?? "";
            return string.Compare(xName, yName, StringComparison.Ordinal);
        }
    }
}
