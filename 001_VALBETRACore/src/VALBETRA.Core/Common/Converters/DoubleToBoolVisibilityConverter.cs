/*
 * Returns true for zero and negative values and false for positive ones, for driving visibility
 * from a balance.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Balance to description visibility converter.
    /// </summary>
    public class DoubleToBoolVisibilityConverter : MvxValueConverter<double, bool>
    {
        protected override bool Convert(double value,
                                        Type targetType,
                                        object parameter,
                                        CultureInfo culture)
        {
            // NaN fails the comparison and gives false; -3 and 0 give true, 0.01 gives false.
            return value <= 0;
        }
    }
}
