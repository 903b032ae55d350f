/*
 * Builds the list of labelled characteristics shown for an apartment, each pairing a translated
 * name with a display value. The layout depends on the association type. Private-sector co-op
 * properties get a short list built around the address, plot area and building area, and every
 * other type gets the full apartment list. A value falls back to the translated "no information"
 * text when its source is null. Areas are suffixed with the translated square-metre unit.
 */
using System.Collections.Generic;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Apartments;

namespace VALBETRA.Core.Units.Associations.Mappers
{
    public static class ApartmentInformationMapper
    {
        /// <summary>
        /// Extension entry point. The apartment must not be null, because its AssociationType is
        /// read first; it also supplies the address for co-op properties.
        /// </summary>
        public static List<CharacteristicInfo> GetApartmentInfo(
            this ApartmentInfo apartmentInfo,
            UserApartment apartment)
        {
            // Only PRIVATE_SECTOR_COOP switches the layout; any other value uses the apartment
            // layout.
            if (apartment.AssociationType == Enums.AssociationsType.PRIVATE_SECTOR_COOP)
            {
                return GetPrivateBuildingCharacteristics(apartmentInfo,
                    apartment);
            }

            return GetApartmentCharacteristics(apartmentInfo);
        }

        /// <summary>
        /// Returns nine entries in a fixed order: type, number, section, floor, rooms, personal
        /// number, then total, living and heating area. The entries carry no sort key, so list
        /// order is the only ordering they have.
        /// </summary>
        private static List<CharacteristicInfo> GetApartmentCharacteristics(
            ApartmentInfo apartmentInfo)
        {
            // String fields fall back with ??. Floor and Rooms are converted with ToString only
            // when present, so a missing floor shows the placeholder rather than an empty string.
            // Area entries test for null explicitly because the value is interpolated with the
            // unit. Example: Size 54 becomes "54", a space, then the translated unit text.
            return new List<CharacteristicInfo>()
            {
                new CharacteristicInfo()
                {
                    // Each label is looked up through Translator by resource key when the list is
                    // built, so it follows the language active at that call.
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("ApartmentTypeString")
                    },
                    CharacteristicsValue = apartmentInfo.Type ?? Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("ApartmentNumberString")
                    },
                    CharacteristicsValue = apartmentInfo.Number ?? Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("SectionTypeString")
                    },
                    CharacteristicsValue = apartmentInfo.Section ?? Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("FloorString")
                    },
                    CharacteristicsValue = apartmentInfo.Floor?.ToString() ??
                                           Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("RoomsCountString")
                    },
                    CharacteristicsValue = apartmentInfo.Rooms?.ToString() ??
                                           Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("PersonalNumberString")
                    },
                    CharacteristicsValue = apartmentInfo.PersonalNumber ??
                                           Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("ApartmentSizeString")
                    },
                    CharacteristicsValue = apartmentInfo.Size == null
                        ? Translator.GetText("NoInformationString")
                        : $"{apartmentInfo.Size} {Translator.GetText("SquareMeterString")}"
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("LivingSizeString")
                    },
                    CharacteristicsValue = apartmentInfo.LivingSize == null
                        ? Translator.GetText("NoInformationString")
                        : $"{apartmentInfo.LivingSize} {Translator.GetText("SquareMeterString")}"
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("HeatingSizeString")
                    },
                    CharacteristicsValue = apartmentInfo.HeatingSize == null
                        ? Translator.GetText("NoInformationString")
                        : $"{apartmentInfo.HeatingSize} {Translator.GetText("SquareMeterString")}"
                }
            };
        }

        /// <summary>
        /// Returns five entries: type, full address title, personal number, area and building area.
        /// Area shows Size and building area shows LivingSize, so the same fields back different
        /// labels than in the apartment layout. Floor, rooms, section and heating area are left
        /// out.
        /// </summary>
        private static List<CharacteristicInfo> GetPrivateBuildingCharacteristics(
            ApartmentInfo apartmentInfo,
            UserApartment apartment)
        {
            // The address value comes from GetFullApartmentTitle on the apartment, and a null
            // title shows the placeholder text.
            return new List<CharacteristicInfo>()
            {
                new CharacteristicInfo()
                {
                    // Labels are resolved through Translator as in the apartment layout. The keys
                    // AddressString, AreaSizeString and BuildingSizeString appear only in this
                    // list.
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("ApartmentTypeString")
                    },
                    CharacteristicsValue = apartmentInfo.Type ?? Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("AddressString")
                    },
                    CharacteristicsValue = apartment.GetFullApartmentTitle() ??
                                           Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("PersonalNumberString")
                    },
                    CharacteristicsValue = apartmentInfo.PersonalNumber ??
                                           Translator.GetText("NoInformationString")
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("AreaSizeString")
                    },
                    CharacteristicsValue = apartmentInfo.Size == null
                        ? Translator.GetText("NoInformationString")
                        : $"{apartmentInfo.Size} {Translator.GetText("SquareMeterString")}"
                },
                new CharacteristicInfo()
                {
                    Characteristic = new Characteristic()
                    {
                        Name = Translator.GetText("BuildingSizeString")
                    },
                    CharacteristicsValue = apartmentInfo.LivingSize == null
                        ? Translator.GetText("NoInformationString")
                        : $"{apartmentInfo.LivingSize} {Translator.GetText("SquareMeterString")}"
                }
            };
        }
    }
}
