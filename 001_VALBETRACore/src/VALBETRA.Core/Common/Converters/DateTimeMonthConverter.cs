/*
 * Shows a nullable date as full month name and year in the uk-UA culture, first letter
 * capitalized, with an empty string for null.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Extensions;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Date time month converter.
    /// </summary>
    public class DateTimeMonthConverter : MvxValueConverter<DateTime?, string>
    {
        #region -- Overrides --

        protected override string Convert(DateTime? value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }

            // The fixed uk-UA culture overrides the culture passed by the binding, and
            // CapitalizeFirstLetter upper-cases the month's first character whatever case that
            // culture produces.
            return value?.ToString("MMMM yyyy", new CultureInfo("uk-UA")).CapitalizeFirstLetter();
        }

        #endregion
    }
}
