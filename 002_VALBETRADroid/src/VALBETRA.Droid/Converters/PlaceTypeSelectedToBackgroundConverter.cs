/*
 * Chooses the background of a customer-service place option from two inputs. The bound bool says
 * whether the option is selected, and the binding parameter, a TaskPlaceData, says what kind of
 * place it is. Unselected options of every kind share one unselected drawable. Selected apartment
 * and building options each get their own drawable. Selected association options are split further
 * by association type, so coop-style, private-sector and garage associations each look different.
 */
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    [Preserve(AllMembers = true)]
    public class PlaceTypeSelectedToBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a TaskPlaceData, so every binding that uses this converter has
            // to pass one. A null or differently typed parameter throws here or on the PlaceType
            // read below.
            var type = (TaskPlaceData)parameter;

            switch (type.PlaceType)
            {
                case PlaceType.APARTMENT:
                    if (value != true)
                    {
                        return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_unselected);
                    }
                    else
                    {
                        return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_apartment_selected);
                    }
                case PlaceType.BUILDING:
                    if (value != true)
                    {
                        return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_unselected);
                    }
                    else
                    {
                        return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_building_selected);
                    }
                case PlaceType.ASSOCIATION:
                    // For associations it is the selected branch that branches further, on
                    // type.AssociationsType. Unselected associations fall to the shared unselected
                    // drawable.
                    if (value == true)
                    {
                        switch (type.AssociationsType)
                        {
                            case AssociationsType.CONSTRUCTION:
                            case AssociationsType.HOUSING_COOP:
                            case AssociationsType.HOUSING_OFFICE:
                                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_association_coop_selected);
                            case AssociationsType.PRIVATE_SECTOR_COOP:
                                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_association_privat_selected);
                            case AssociationsType.GARAGE_COOP:
                                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_association_gsk_selected);
                            // An association type outside the five listed gets the same coop
                            // drawable as CONSTRUCTION, HOUSING_COOP and HOUSING_OFFICE.
                            default:
                                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_association_coop_selected);
                        }
                    }
                    else
                    {
                        return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_unselected);
                    }
                default:
                    // Any other place type, INTERNAL included, shows the unselected background
                    // whatever the bool is. Such an option therefore never looks selected here.
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_place_type_unselected);
            }
        }
    }
}
