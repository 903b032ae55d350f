/*
 * Orders voted members through the shared StringNumberComparer, which compares each member's Line2
 * text, or FullName when Line2 is missing.
 */
using System.Collections.Generic;

using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.Units.Publications.Comparers
{
    public class VotedMembersComarer : IComparer<VotedMemberPOCO>
    {
        public static IComparer<VotedMemberPOCO> Instance { get; } = new VotedMembersComarer();

        public int Compare(VotedMemberPOCO? x, VotedMemberPOCO? y)
        {
            // Only a null Line2 falls back to FullName; an empty Line2 is used as it is. A null
            // member yields null text.
            string? text1 = x?.Line2 ?? x?.FullName;
            string? text2 = y?.Line2 ?? y?.FullName;
            return StringNumberComparer.Instance.Compare(text1, text2);
        }
    }
}
