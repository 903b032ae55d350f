/*
 * Orders autocomplete entries by title through one shared comparer instance, placing a null entry
 * before a non-null one and giving user-status entries no title ordering.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Comparers;

namespace VALBETRA.Core.Common.Autocomplete.Comparers
{
    public class AutocompleteComparer : IComparer<AutocompletePOCO>
    {
        public static IComparer<AutocompletePOCO> Instance { get; } = new AutocompleteComparer();
        
        AutocompleteComparer()
        {
        }
        
        public int Compare(AutocompletePOCO x, AutocompletePOCO y)
        {
            // Если один из элементов null, то считаем его меньше.
            if (x is null)
            {
                return -1;
            }
            
            if (y is null)
            {
                return 1;
            }
            
            // Only x's type is checked: when x is a user status, the result is 0 whatever y is, so
            // such pairs compare as equal.
            if (x.AutocompleteType != AutocompleteType.UserStatus)
            {
                return StringNumberComparer.Instance.Compare(x.Title, y.Title);
            }

            return 0;
        }
    }
}
