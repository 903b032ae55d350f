/*
 * Sorts user contacts by their Type value and places null entries ahead of the others. Instance
 * offers one shared comparer for sort calls.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Comparers
{
	public class UserContactsComparer : IComparer<UserContactPOCO>
	{
		public static IComparer<UserContactPOCO> Instance { get; } = new UserContactsComparer();

		public int Compare(UserContactPOCO x, UserContactPOCO y)
		{
			if (x == null)
				return -1;
			
			if (y == null)
				return 1;

			return x.Type.CompareTo(y.Type);
		}
	}
}
