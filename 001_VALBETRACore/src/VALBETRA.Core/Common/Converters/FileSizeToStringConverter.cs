/*
 * Turns a byte count into a size string via the SizeSuffix extension, passing 2 as its argument;
 * parameter and culture are unused, so all formatting rules live in that extension.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Extensions;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// File size to string converter.
    /// </summary>
    public class FileSizeToStringConverter : MvxValueConverter<long, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(long value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            return value.SizeSuffix(2);
        }

        #endregion
    }
}
