/*
 * Returns the bound text as a spannable string with its last space-separated word set in bold
 * through to the end of the text.
 */
using Android.Text;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Droid.Extensions;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Linq;

namespace VALBETRA.Droid.Converters.Counters
{
	public class LastBoldWordTextConverter : MvxValueConverter<string, SpannableString>
	{
		protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or empty input gives null, while single-word input comes back as a spannable
			// string without styling.
			if (string.IsNullOrEmpty(value))
				return null;

			var mass = value.Split(' ');

			if (mass == null || mass.Length < 2)
			{
				return new SpannableString(value);
			}

			var sourceResult = new SpannableString(value);
			// Example: for "Total 12 m3" the last word "m3" starts at index 9, so bold covers 9 to
			// 11.
			var semiResult = value.IndexOf(mass.LastOrDefault(), StringComparison.OrdinalIgnoreCase);

			sourceResult.SetWeightPartOfText(FontType.BOLD, semiResult, value.Length);

			return sourceResult;
		}
	}
}
