using System;
using System.Globalization;

namespace VALBETRA.Core.Helpers
{
    /// <summary>
    /// Formats money, areas and ratings for display: a space between thousands and a comma or a dot before the decimals.
    /// </summary>
    public static class NumberToFormattedStringConverter
    {
        private static readonly NumberFormatInfo CommaFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = ",",
            NumberGroupSeparator = " "
        };

        private static readonly NumberFormatInfo DotFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = ".",
            NumberGroupSeparator = " "
        };

        /// <summary>
        /// Two decimals, comma separated: 1234.5 is "1 234,50".
        /// </summary>
        public static string DoubleToDecimalStringComma(this double value)
        {
            return value.ToString("#,0.00", CommaFormat);
        }

        /// <summary>
        /// Rounded to a whole number: 1234.5 is "1 235".
        /// </summary>
        public static string DoubleToRoundedDecimalStringComma(double value)
        {
            return Math.Round(value, MidpointRounding.AwayFromZero).ToString("#,0", CommaFormat);
        }

        /// <summary>
        /// Two decimals, dot separated, no thousands separator (an amount to edit): 1234.5 is "1234.50".
        /// </summary>
        public static string DoubleToDecimalStringDot(double value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only the decimals the value has, dot separated: 54.3 is "54.3", 54 is "54".
        /// </summary>
        public static string DoubleToAnyDecimalStringDot(double value)
        {
            return value.ToString("#,0.##", DotFormat);
        }

        /// <summary>
        /// Only the decimals the value has, comma separated: 1234.5 is "1 234,5".
        /// </summary>
        public static string DoubleToAnyStringComma(double value)
        {
            return value.ToString("#,0.##", CommaFormat);
        }

        /// <summary>
        /// A rating with one decimal: 4.25 is "4.3".
        /// </summary>
        public static string RatingToString(double value)
        {
            return Math.Round(value, 1, MidpointRounding.AwayFromZero).ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
