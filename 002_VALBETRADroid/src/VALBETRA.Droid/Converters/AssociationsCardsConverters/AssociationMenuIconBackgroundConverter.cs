/*
 * Picks the background drawable for one association menu tile from its navigation type and its
 * Active flag, loading each drawable through ContextCompat with the application context. Every
 * listed type returns the same plain border while inactive, and a type-specific numbered pressed
 * border once active. The numbers do not follow the case order: Tenants uses 0, Documents 1,
 * UtilitiesOnline 2, Finances 3, InfoDesk 4 and so on up to CustomerService at 10.
 */
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Application = Android.App.Application;

namespace VALBETRA.Droid.Converters.AssociationsCardsConverters
{
	public class AssociationMenuIconBackgroundConverter : MvxValueConverter<AssociationInfoNavigation, Drawable>
	{
		/// <summary>
		/// The binding must supply a non-null navigation object, since its type and Active members
		/// are read directly; each case repeats the same Active test before choosing its pressed
		/// variant.
		/// </summary>
		protected override Drawable Convert(AssociationInfoNavigation value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value.AssociationInfoNavigationType)
			{
				// Example: Documents with Active true returns pressed_1, and with Active false it
				// returns the shared plain border.
				case AssociationInfoType.Documents:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_1);

				case AssociationInfoType.GoverningBody:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_5);

				case AssociationInfoType.Neighborhood:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_6);

				case AssociationInfoType.Counters:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_8);

				case AssociationInfoType.UtilitiesOnline:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_2);

				case AssociationInfoType.Tariff:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_7);

				case AssociationInfoType.Finances:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_3);

				case AssociationInfoType.InfoDesk:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_4);

				case AssociationInfoType.Tenants:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_0);

				// Meetings and CustomerService take the two highest pressed indices, 9 and 10.
				case AssociationInfoType.Meetings:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_9);

				case AssociationInfoType.CustomerService:
					if (!value.Active)
						return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);

					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border_pressed_10);

				// Enum values without a case land here and get the plain border whatever Active
				// is, so a new menu type needs its own case to show a pressed look.
				default:
					return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_menu_border);
			}
		}
	}
}
