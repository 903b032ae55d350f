/*
 * Reports whether the bound sort type equals the sort type given as the parameter.
 */
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class SortTypeSelectedConverter : MvxValueConverter<NeighborSortType, bool>
{
    protected override bool Convert(NeighborSortType value, Type targetType, object parameter, CultureInfo culture)
    {
        // The parameter is unboxed as long before the enum cast. A boxed int or a null parameter
        // therefore throws.
        return value == (NeighborSortType)(long)parameter;
    }
}
