/*
 * Maps an autocomplete request to the object that will load its items. The extension method reads
 * the parameter's AutocompleteType and builds the matching AbstractAutocompleteData subclass. Data
 * sources that need extra inputs receive the parameter cast down to their own parameter type. The
 * city, user status and transport colour sources take no parameter, and the three task sources
 * share TaskAutocompleteParameter. A null parameter or an unlisted type yields null, so callers
 * must check the result before calling Init, Search or LoadMore.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Factories
{
    public static class AutocompleteDataFactory
    {
        public static AbstractAutocompleteData GetAutocompleteData(this AutocompleteParameter parameter)
        {
            if (parameter == null)
                return null;

            switch (parameter.AutocompleteType)
            {
                case AutocompleteType.City:
                    return new CityAutocompleteData();
                case AutocompleteType.UserStatus:
                    return new UserStatusAutocompleteData();
                case AutocompleteType.Association:
                    // Each 'as' cast gives null when the parameter object is not of the expected
                    // subclass. The AutocompleteType value and the runtime parameter type must
                    // therefore agree, or the data object receives a null parameter.
                    return new AssociationAutocompleteData(parameter as AssociationAutocompleteParameter);
                case AutocompleteType.Street:
                    return new StreetAutocompleteData(parameter as StreetAutocompleteParameter);
                case AutocompleteType.HouseNumber:
                    return new HouseNumberAutocompleteData(parameter as HouseNumberAutocompleteParameter);
                case AutocompleteType.ApartmentNumber:
                    return new ApartmentNumberAutocompleteData(parameter as ApartmentNumberAutocompleteParameter);
                case AutocompleteType.GarageCoopName:
                    return new GarageCoopNameAutocompleteData(parameter as GarageCoopNameAutocompleteParameter);
                case AutocompleteType.GarageNumber:
                    return new GarageNumberAutocompleteData(parameter as GarageNumberAutocompleteParameter);
                case AutocompleteType.PrivateSectorStreet:
                    return new PrivateSectorCoopStreetAutocompleteData(parameter as PrivateSectorCoopStreetAutocompleteParameter);
                case AutocompleteType.PrivateSectorHouseNumber:
                    return new PrivateSectorCoopHouseNumberAutocompleteData(parameter as PrivateSectorCoopHouseNumberAutocompleteParameter);
                case AutocompleteType.TransportBrand:
                    return new TransportBrandAutocompleteData(parameter as TransportBrandAutocompleteParameter);
                case AutocompleteType.TransportColor:
                    return new TransportColorAutocompleteData();
                case AutocompleteType.TransportModel:
                    return new TransportModelAutocompleteData(parameter as TransportModelAutocompleteParameter);

                // The three task cases take the same TaskAutocompleteParameter type, so one
                // parameter shape serves responsible user, apartment and building lookups.
                case AutocompleteType.TaskResponsibleUser:
                    return new TaskResponsibleUserAutocompleteData(parameter as TaskAutocompleteParameter);
                case AutocompleteType.TaskApartment:
                    return new TaskApartmentAutocompleteData(parameter as TaskAutocompleteParameter);
                case AutocompleteType.TaskBuilding:
                    return new TaskBuildingAutocompleteData(parameter as TaskAutocompleteParameter);

                default:
                    // For this reference return type, default is null, which is the same result a
                    // null parameter gives.
                    return default;
            }
        }
    }
}
