// Replacement of the MvvmCross package, written for this project: value converters for bindings.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    /// <summary>What a binding calls: from the view model's value to the view's, and back for two-way bindings.</summary>
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>Untyped converter: a subclass overrides the directions it supports.</summary>
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert");

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert back");
    }

    /// <summary>Typed converter: the untyped call casts the value and hands on to the typed override.</summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value is TFrom from ? from : default, targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ConvertBack(value is TTo to ? to : default, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert");

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert back");
    }
}
