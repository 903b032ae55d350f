using System;
using System.Collections;
using System.Globalization;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Items source empty to bool inversion converter.
    /// </summary>
    public class ItemsSourceEmptyToBoolInversionConverter : MvxValueConverter<IList, bool>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override bool Convert(IList value,
                                        Type targetType,
                                        object parameter,
                                        CultureInfo culture)
        {
            // This is the exact inverse of the empty check. A null or empty list gives false; any
            // item gives true.
            if (value == null || value.Count == 0)
                return false;

            return true;
        }

        #endregion
    }
}
