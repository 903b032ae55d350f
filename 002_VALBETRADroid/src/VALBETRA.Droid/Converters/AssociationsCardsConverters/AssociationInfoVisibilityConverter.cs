/*
 * Maps a bound flag and a boolean converter parameter to a visibility: the view is Gone only when
 * the flag is true and the parameter is false, otherwise Visible.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.AssociationsCardsConverters
{
	[Preserve(AllMembers = true)]
	public class AssociationInfoVisibilityConverter : MvxValueConverter<bool, ViewStates>
	{
		protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!value)
				return ViewStates.Visible;

			if (!(bool)parameter)
				return ViewStates.Gone;

			return ViewStates.Visible;
		}
	}
}
