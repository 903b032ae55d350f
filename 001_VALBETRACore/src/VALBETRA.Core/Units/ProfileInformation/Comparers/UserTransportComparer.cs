/*
 * Sorts user transports by brand name using an ordinal, case-sensitive character comparison, so
 * "audi" sorts after "Zeta". Null items go first.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Comparers
{
	public class UserTransportComparer : IComparer<UserTransportPOCO>
	{
		public static IComparer<UserTransportPOCO> Instance { get; } = new UserTransportComparer();

		public int Compare(UserTransportPOCO x, UserTransportPOCO y)
		{
			if (x == null)
				return -1;

			if (y == null)
				return 1;
			
			return String.CompareOrdinal(x.TransportBrand.Name, y.TransportBrand.Name);
		}
	}
}
