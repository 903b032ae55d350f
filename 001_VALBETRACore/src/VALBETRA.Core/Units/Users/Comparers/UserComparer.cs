/*
 * Orders users for display. Null entries go first, then the user's own profile. Other users are
 * ordered by Line2, with blank values last and non-blank ones compared through
 * StringNumberComparer. Remaining ties are broken by an ordinal comparison of "LastName FirstName
 * PaternalName". The comparer holds no state, so the single static Instance can be shared.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Units.Users.Models.POCO;

namespace VALBETRA.Core.Units.Users.Comparers
{
    public class UserComparer : IComparer<UserPOCO>
    {
        public static IComparer<UserPOCO> Instance { get; } = new UserComparer();

        public int Compare(UserPOCO? x, UserPOCO? y)
        {
            //Если один из соседей null
            if (x == null)
            {
                // A null x is placed before y.
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            //Если текущий профиль, то помещаем наверх
            if (x.OwnProfile)
            {
                // Two own profiles compare equal here and are not separated by Line2 or name.
                return y.OwnProfile ? 0 : -1;
            }
            if (y.OwnProfile)
            {
                return 1;
            }
            //Если не собственный профиль, сравниваем номера квартир
            int line2Comparison = CompareLine2(x.Line2, y.Line2);
            if (line2Comparison != 0)
            {
                return line2Comparison;
            }

            //Если все равно, сравниваем имена
            var idx = x.LastName + " " + x.FirstName + " " + x.PaternalName;
            var idy = y.LastName + " " + y.FirstName + " " + y.PaternalName;
            // Ordinal comparison ignores culture, so uppercase letters sort before lowercase ones.
            // Null name parts concatenate as empty strings.
            return string.Compare(idx, idy, System.StringComparison.Ordinal);
        }
        private int CompareLine2(string? s1, string? s2)
        {
            // Проверяем на null или пустоту
            if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(s1))
            {
                // For example, s1 "" against s2 "12" returns 1, so the user without a Line2 sorts
                // after the one with "12".
                return 1;
            }
            if (string.IsNullOrEmpty(s2))
            {
                return -1;
            }

            return StringNumberComparer.Instance.Compare(s1, s2);
        }
    }
}
