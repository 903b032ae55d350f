// Replacement of the MvvmCross package, written for this project: value converters for bindings.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    /// <summary>Typed converter: the untyped call casts the value and hands on to the typed override.</summary>
    public abstract class MvxValueConverter<TFrom, TTo>
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value is TFrom from ? from : default, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert");
    }
}
