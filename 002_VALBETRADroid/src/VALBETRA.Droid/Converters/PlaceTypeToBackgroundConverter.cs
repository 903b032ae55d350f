/*
 * Maps a place type straight to its selected-style background drawable, loaded from the
 * application context. No selection flag is involved.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales <see cref="PlaceType"/> to draw image background in its TextView (<see cref="Android.Widget.TextView"/>).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaceTypeToBackgroundConverter : MvxValueConverter<PlaceType, Drawable>
    {
        protected override Drawable Convert(PlaceType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case PlaceType.APARTMENT:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_apartment_selected);
                case PlaceType.BUILDING:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_building_selected);
                // Every association gets the coop drawable here. Unlike
                // PlaceTypeSelectedToBackgroundConverter, no association type is consulted, so
                // private-sector and garage associations look like coops.
                case PlaceType.ASSOCIATION:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_association_coop_selected);
                case PlaceType.INTERNAL:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_internal_selected);
                default:
                    // Any place type other than APARTMENT, BUILDING, ASSOCIATION and INTERNAL gets
                    // the unselected background instead of null, so the view still receives a
                    // drawable.
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_unselected);
            }
        }
    }
}
