/*
 * Sets an edit text's input type from the bound flag: true allows signed decimal numbers, false
 * sets the empty InputTypes.Null.
 */
using Android.Text;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
	public class IndicationsEditTextEnabledConverter : MvxValueConverter<bool, InputTypes>
	{
		protected override InputTypes Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value)
				return InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned | InputTypes.ClassNumber;

			return InputTypes.Null;
		}
	}
}
