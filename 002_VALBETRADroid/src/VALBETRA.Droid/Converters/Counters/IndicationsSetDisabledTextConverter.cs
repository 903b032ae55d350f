/*
 * Translates the bound key and returns the translated text with its third space-separated word set
 * in bold.
 */
using Android.Text;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Droid.Extensions;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
	public class IndicationsSetDisabledTextConverter : MvxValueConverter<string, SpannableString>
	{
		protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
		{
			var result = Translator.GetText(value);
			var sourceResult = new SpannableString(result);

			// The translated text must hold at least three words, since mass[2] is read without a
			// length check.
			var mass = result.Split(' ');
			// Example: for "Enter new value", mass[2] is "value" at index 10, so the bold span
			// runs from 10 to 15.
			var semiResult = result.IndexOf(mass[2], StringComparison.OrdinalIgnoreCase);
			var stopLength = semiResult + mass[2].Length;

			sourceResult.SetWeightPartOfText(FontType.BOLD, semiResult, stopLength);

			return sourceResult;
		}
	}
}
