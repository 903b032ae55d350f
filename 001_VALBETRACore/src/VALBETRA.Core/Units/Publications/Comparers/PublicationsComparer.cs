/*
 * Orders publications so that those with a Meeting come first, newest meeting date first. The rest
 * follow, newest Publication.CreationDate first. A null x sorts first.
 */
using System.Collections.Generic;

using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
	public class PublicationsComparer : IComparer<PublicationPOCO>
	{
		public static IComparer<PublicationPOCO> Instance { get; } = new PublicationsComparer();

		public int Compare(PublicationPOCO? x, PublicationPOCO? y)
		{
            if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			if (x.Meeting != null && y.Meeting == null)
			{
				return -1;
			}

			if (x.Meeting == null && y.Meeting != null)
			{
				return 1;
			}

			if (x.Meeting != null && y.Meeting != null)
			{
				// The operands are reversed to give descending order, so a later meeting date
				// sorts earlier.
				return y.Meeting.Meeting.Date.CompareTo(x.Meeting.Meeting.Date);
			}

			return y.Publication.CreationDate.CompareTo(x.Publication.CreationDate);
		}
	}
}
