/*
 * Shows the bound view only when the flag is true and the boolean converter parameter is false;
 * every other combination collapses it with Gone.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.AssociationsCardsConverters
{
	[Preserve(AllMembers = true)]
	public class DemoButtonVisibilityConverter : MvxValueConverter<bool, ViewStates>
	{
		protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!value)
				return ViewStates.Gone;

			if (!(bool)parameter)
				return ViewStates.Visible;

			return ViewStates.Gone;
		}
	}
}
