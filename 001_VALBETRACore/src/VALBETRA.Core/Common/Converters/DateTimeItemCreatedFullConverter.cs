/*
 * Renders a nullable creation time through the shared item created/updated date helper, returning
 * an empty string for null so the helper only receives a real date.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Helpers;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Date time item created full converter.
    /// </summary>
    public class DateTimeItemCreatedFullConverter : MvxValueConverter<DateTime?, string>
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

            // The empty prefix and the true flag are passed as they stand; the helper decides the
            // wording and layout.
            return DateConvertor.ItemCreatedUpdatedString(value.Value, "", true);
        }

        #endregion
    }
}
