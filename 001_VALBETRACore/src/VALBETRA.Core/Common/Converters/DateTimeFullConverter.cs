/*
 * Formats a nullable timestamp as day, month and year, a bullet, then hours and minutes on a
 * 24-hour clock, with an empty string for null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Date time full converter.
    /// </summary>
    public class DateTimeFullConverter : MvxValueConverter<DateTime?, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(DateTime? value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }

            // The culture argument is not used; the dots and bullet are literal, while the colon
            // becomes the current culture's time separator.
            return value.Value.ToString("dd.MM.yyyy • HH:mm");
        }

        #endregion
    }
}
