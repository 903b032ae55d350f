/*
 * Maps each premises category of the apartment type enum to its localized title through the
 * translator, for use in bindings.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Apartment type title converter.
    /// </summary>
    public class ApartmentTypeTitleConverter : MvxValueConverter<ApartmentType, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(ApartmentType value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Seven categories have titles; PARKING_PLACE uses the parking string and OTHER has
            // its own other-premises string rather than a generic fallback.
            switch (value)
            {
                case ApartmentType.APARTMENT:
                    return Translator.GetText(LocalizableStrings.ApartmentString);
                case ApartmentType.COMMERCIAL:
                    return Translator.GetText(LocalizableStrings.CommercialString);
                case ApartmentType.GARAGE:
                    return Translator.GetText(LocalizableStrings.GarageString);
                case ApartmentType.OTHER:
                    return Translator.GetText(LocalizableStrings.OtherApartmentString);
                case ApartmentType.PRIVATE_BUILDING:
                    return Translator.GetText(LocalizableStrings.PrivateBuildingString);
                case ApartmentType.STORAGE:
                    return Translator.GetText(LocalizableStrings.StorageString);
                case ApartmentType.PARKING_PLACE:
                    return Translator.GetText(LocalizableStrings.ParkingString);
                // Any other enum value, including one cast from an unlisted integer, renders as an
                // empty title instead of throwing.
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
