using System;
using System.Collections;
using System.Globalization;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Items source empty to bool converter.
    /// </summary>
    public class ItemsSourceEmptyToBoolConverter : MvxValueConverter<IList, bool>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override bool Convert(IList value,
                                        Type targetType,
                                        object parameter,
                                        CultureInfo culture)
        {
            // A null list counts as empty, so a missing source and an empty one bind the same way.
            if (value == null || value.Count == 0)
                return true;

            return false;
        }

        #endregion
    }
}
