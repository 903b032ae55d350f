/*
 * Maps a counter item's action type to an image reference in the "res:" form, choosing between the
 * edit, delete and more icons.
 */
using VALBETRA.Core.Common.Enums;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
	[Preserve(AllMembers = true)]
	public class CounterActionImageConverter : MvxValueConverter<ItemActionType, string>
	{
		protected override string Convert(ItemActionType value, Type targetType, object parameter, CultureInfo culture)
		{
			// None and unlisted values give the bare "res:" prefix with no drawable name, rather
			// than an empty string.
			return value switch
			{
				ItemActionType.None => "res:",
				ItemActionType.Edit => "res:associations_counter_edit",
				ItemActionType.Delete => "res:associations_counter_delete",
				ItemActionType.More => "res:associations_counter_more",
				_ => "res:",
			};
		}
	}
}
