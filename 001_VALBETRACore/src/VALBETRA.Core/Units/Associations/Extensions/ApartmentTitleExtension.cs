/*
 * Builds display strings for apartments and their addresses by appending localized pieces to a
 * StringBuilder. The UserApartment builders branch on ApartmentType: PRIVATE_BUILDING is rendered
 * as locality plus street and house number, and every other type as street, building, section and
 * unit. The private helpers at the end turn enum values into localized abbreviations through
 * Translator.GetText, and return an empty string for any value they do not list. The Apartment
 * builders prefix a localized label to the PAN or the area values and fall back to a localized
 * "not set" text when those are missing.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using System.Text;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    /// <summary>
    /// Each public method builds its string independently, so a change to the separators in one
    /// title format does not carry over to the others.
    /// </summary>
    public static class ApartmentTitleExtension
    {
        /// <summary>
        /// Gives the compact title without locality or building number; for a non-private unit with
        /// section ENTRANCE "2" and number "15" it yields "[entrance] 2, [apt abbr] 15".
        /// </summary>
        public static string GetShortApartmentTitle(this UserApartment apartment)
        {
            var builder = new StringBuilder();

            // For a private building, ApartmentNumber is printed right after the street as the
            // house number, and the pieces are appended with no emptiness checks.
            if (apartment.ApartmentType == ApartmentType.PRIVATE_BUILDING)
            {
                builder.Append(GetStreetAbbreviation(apartment.StreetType));
                builder.Append(" ");
                builder.Append(apartment.StreetName);
                builder.Append(" ");
                builder.Append(apartment.ApartmentNumber);
            }
            else
            {
                // A section is shown only when it has both a number and a type; a number without
                // SectionType is dropped from the title.
                if (!string.IsNullOrEmpty(apartment.SectionNumber))
                {
                    if (apartment.SectionType.HasValue)
                    {
                        builder.Append(GetSectionType(apartment.SectionType.Value));
                        builder.Append(" ");
                        builder.Append(apartment.SectionNumber);
                        builder.Append(", ");
                    }
                }
                // With no apartment number the result may end in ", " from the section part, or be
                // empty when neither part is present.
                if (!string.IsNullOrEmpty(apartment.ApartmentNumber))
                {
                    builder.Append(GetApartmentAbbreviation(apartment.ApartmentType));
                    builder.Append(" ");
                    builder.Append(apartment.ApartmentNumber);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Produces "[street abbr] Main 5, [section] 2, [apt abbr] 15" for a non-private unit with
        /// all parts set, with each part skipped when its value is empty.
        /// </summary>
        public static string GetFullApartmentTitle(this UserApartment apartment)
        {
            var builder = new StringBuilder();

            if (apartment.ApartmentType == ApartmentType.PRIVATE_BUILDING)
            {
                builder.Append(GetStreetAbbreviation(apartment.StreetType));
                builder.Append(" ");
                builder.Append(apartment.StreetName);
                builder.Append(" ");
                builder.Append(apartment.ApartmentNumber);
            }
            else
            {
                // When StreetName is empty the street abbreviation is skipped too, so the result
                // starts with the building number's leading space, e.g. " 5, ...".
                if (!string.IsNullOrEmpty(apartment.StreetName))
                {
                    builder.Append(GetStreetAbbreviation(apartment.StreetType));
                    builder.Append(" ");
                    builder.Append(apartment.StreetName);
                }
                // The building number carries a trailing comma, which stays at the end of the
                // string when no section or apartment follows.
                if (!string.IsNullOrEmpty(apartment.BuildingNumber))
                {
                    builder.Append(" ");
                    builder.Append(apartment.BuildingNumber);
                    builder.Append(",");
                }
                if (!string.IsNullOrEmpty(apartment.SectionNumber))
                {
                    if (apartment.SectionType.HasValue)
                    {
                        builder.Append(" ");
                        builder.Append(GetSectionType(apartment.SectionType.Value));
                        builder.Append(" ");
                        builder.Append(apartment.SectionNumber);
                        builder.Append(",");
                    }
                }
                if (!string.IsNullOrEmpty(apartment.ApartmentNumber))
                {
                    builder.Append(" ");
                    builder.Append(GetApartmentAbbreviation(apartment.ApartmentType));
                    builder.Append(" ");
                    builder.Append(apartment.ApartmentNumber);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Uses the apartment's precomputed FullName and appends the PAN only when one is set; for
        /// example FullName "X" and Pan "123" give "X " followed by the formatted PAN text.
        /// </summary>
        public static string GetFullApartmentTitleWithPan(this Apartment apartment)
        {
            var title = apartment.FullName;

            if (string.IsNullOrEmpty(apartment.Pan))
                return title;

            // The localized "Utilities.PanAbbr" text is used as a format string, with the PAN
            // value substituted into its placeholder.
            var pan = string.Format(Translator.GetText("Utilities.PanAbbr"), apartment.Pan);
            return title + " " + pan;
        }

        /// <summary>
        /// Always returns a label plus a value, using the localized "not set" text in place of an
        /// empty or null PAN.
        /// </summary>
        public static string GetApartmentPan(this Apartment apartment)
        {
            var builder = new StringBuilder();

            builder.Append(Translator.GetText("TenantsList.Pan"));
            builder.Append(" ");
            builder.Append(string.IsNullOrEmpty(apartment.Pan) ? Translator.GetText("TenantsList.NotSet") : apartment.Pan);
            
            return builder.ToString();
        }

        /// <summary>
        /// Lists the total, living and heating areas that are present, each with its localized
        /// label and square-metre unit, after a leading localized "square" label.
        /// </summary>
        public static string GetApartmentSquare(this Apartment apartment, AssociationsType associationsType)
        {
            var builder = new StringBuilder();

            builder.Append(Translator.GetText("TenantsList.Square"));
            builder.Append(" ");

            // If all three sizes are empty the method returns early with just the label and "not
            // set", so the parts below always have at least one value.
            if (apartment.Size.Empty() && apartment.LivingSize.Empty() && apartment.HeatingSize.Empty())
            {
                builder.Append(Translator.GetText("TenantsList.NotSet"));
                return builder.ToString();
            }

            if (!apartment.Size.Empty())
            {
                // For PRIVATE_SECTOR_COOP the Size and LivingSize values are labelled as land area
                // and building area instead of apartment area and living area.
                builder.Append(associationsType == AssociationsType.PRIVATE_SECTOR_COOP ? Translator.GetText("TenantsList.AreaSizeString") : Translator.GetText("TenantsList.ApartmentSizeString"));
                builder.Append(" ");
                builder.Append(apartment.Size);
                builder.Append(" ");
                builder.Append(Translator.GetText("SquareMeterString"));
            }

            // Example for a non-coop with Size 60, LivingSize 45 and HeatingSize 55: "[square]
            // [apartment size] 60 [m²], [living size] 45 [m²], [heating size] 55 [m²]".
            if (!apartment.Size.Empty() && !apartment.LivingSize.Empty())
            {
                builder.Append(", ");
            }

            if (!apartment.LivingSize.Empty())
            {
                builder.Append(associationsType == AssociationsType.PRIVATE_SECTOR_COOP ? Translator.GetText("TenantsList.BuildingSizeString") : Translator.GetText("TenantsList.LivingSizeString"));
                builder.Append(" ");
                builder.Append(apartment.LivingSize);
                builder.Append(" ");
                builder.Append(Translator.GetText("SquareMeterString"));
            }

            // A separator before the heating area is needed only if some part was already written,
            // so a heating-only value starts right after the label.
            if (!apartment.Size.Empty() || !apartment.LivingSize.Empty())
            {
                if (!apartment.HeatingSize.Empty())
                {
                    builder.Append(", ");
                }
            }

            // The heating area is never shown for PRIVATE_SECTOR_COOP, even when HeatingSize has a
            // value.
            if (!apartment.HeatingSize.Empty() && associationsType != AssociationsType.PRIVATE_SECTOR_COOP)
            {
                builder.Append(Translator.GetText("TenantsList.HeatingSizeString"));
                builder.Append(" ");
                builder.Append(apartment.HeatingSize);
                builder.Append(" ");
                builder.Append(Translator.GetText("SquareMeterString"));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Same layout as GetFullApartmentTitle, but the locality is placed first: region and city
        /// for private buildings, and only the city for other types.
        /// </summary>
        public static string GetFullApartmentTitleWithCity(this UserApartment apartment)
        {
            var builder = new StringBuilder();

            if (apartment.ApartmentType == ApartmentType.PRIVATE_BUILDING)
            {
                if (!string.IsNullOrEmpty(apartment.RegionName))
                {
                    builder.Append(apartment.RegionName);
                }
                // Region and city are joined with ", " only when both are present, so a single one
                // stands alone.
                if (!string.IsNullOrEmpty(apartment.RegionName) && !string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(", ");
                }
                if (!string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(GetCityAbbreviation(apartment.CityType));
                    builder.Append(" ");
                    builder.Append(apartment.CityName);
                }

                // This comma is appended unconditionally, so with no region and no city the result
                // starts with ", " before the street.
                builder.Append(", ");
                builder.Append(GetStreetAbbreviation(apartment.StreetType));
                builder.Append(" ");
                builder.Append(apartment.StreetName);
                builder.Append(" ");
                builder.Append(apartment.ApartmentNumber);
            }
            else
            {
                // The city part ends with ", " so the street can follow directly; with an empty
                // street the next piece starts after that separator.
                if (!string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(GetCityAbbreviation(apartment.CityType));
                    builder.Append(" ");
                    builder.Append(apartment.CityName);
                    builder.Append(", ");
                }
                if (!string.IsNullOrEmpty(apartment.StreetName))
                {
                    builder.Append(GetStreetAbbreviation(apartment.StreetType));
                    builder.Append(" ");
                    builder.Append(apartment.StreetName);
                }
                if (!string.IsNullOrEmpty(apartment.BuildingNumber))
                {
                    builder.Append(" ");
                    builder.Append(apartment.BuildingNumber);
                    builder.Append(",");
                }
                if (!string.IsNullOrEmpty(apartment.SectionNumber))
                {
                    if (apartment.SectionType.HasValue)
                    {
                        builder.Append(" ");
                        builder.Append(GetSectionType(apartment.SectionType.Value));
                        builder.Append(" ");
                        builder.Append(apartment.SectionNumber);
                        builder.Append(",");
                    }
                }
                if (!string.IsNullOrEmpty(apartment.ApartmentNumber))
                {
                    builder.Append(" ");
                    builder.Append(GetApartmentAbbreviation(apartment.ApartmentType));
                    builder.Append(" ");
                    builder.Append(apartment.ApartmentNumber);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gives the address down to the building level with no unit; for private buildings that is
        /// only region and city, because their street and number live in the apartment fields.
        /// </summary>
        public static string GetFullApartmentTitleWithoutApartment(this UserApartment apartment)
        {
            var builder = new StringBuilder();

            if (apartment.ApartmentType == ApartmentType.PRIVATE_BUILDING)
            {
                if (!string.IsNullOrEmpty(apartment.RegionName))
                {
                    builder.Append(apartment.RegionName);
                }
                if (!string.IsNullOrEmpty(apartment.RegionName) && !string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(", ");
                }
                if (!string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(GetCityAbbreviation(apartment.CityType));
                    builder.Append(" ");
                    builder.Append(apartment.CityName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(GetCityAbbreviation(apartment.CityType));
                    builder.Append(" ");
                    builder.Append(apartment.CityName);
                    builder.Append(", ");
                }
                if (!string.IsNullOrEmpty(apartment.StreetName))
                {
                    builder.Append(GetStreetAbbreviation(apartment.StreetType));
                    builder.Append(" ");
                    builder.Append(apartment.StreetName);
                }
                // Unlike the full titles, no trailing comma is added after the building number,
                // since nothing follows it here.
                if (!string.IsNullOrEmpty(apartment.BuildingNumber))
                {
                    builder.Append(" ");
                    builder.Append(apartment.BuildingNumber);
                }
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Like GetFullApartmentTitleWithoutApartment, but non-private units omit the city and get
        /// only the street and building number.
        /// </summary>
        public static string GetApartmentBuildingAddress(this UserApartment apartment)
        {
            var builder = new StringBuilder();

            if (apartment.ApartmentType == ApartmentType.PRIVATE_BUILDING)
            {
                if (!string.IsNullOrEmpty(apartment.RegionName))
                {
                    builder.Append(apartment.RegionName);
                }
                if (!string.IsNullOrEmpty(apartment.RegionName) && !string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(", ");
                }
                if (!string.IsNullOrEmpty(apartment.CityName))
                {
                    builder.Append(GetCityAbbreviation(apartment.CityType));
                    builder.Append(" ");
                    builder.Append(apartment.CityName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(apartment.StreetName))
                {
                    builder.Append(GetStreetAbbreviation(apartment.StreetType));
                    builder.Append(" ");
                    builder.Append(apartment.StreetName);
                }
                if (!string.IsNullOrEmpty(apartment.BuildingNumber))
                {
                    builder.Append(" ");
                    builder.Append(apartment.BuildingNumber);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Maps a CityType to its localized prefix; any unlisted value gives an empty string, and
        /// callers still append the following space.
        /// </summary>
        private static string GetCityAbbreviation(CityType cityType)
        {
            switch (cityType)
            {
                case CityType.CITY:
                    return Translator.GetText("CityAbbreviationString");
                case CityType.TOWN:
                    return Translator.GetText("TownAbbreviationString");
                case CityType.VILLAGE:
                    return Translator.GetText("VillageAbbreviationString");

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a StreetType to its localized prefix; an unlisted value yields an empty string, so
        /// the title then starts with a space, e.g. " Main".
        /// </summary>
        private static string GetStreetAbbreviation(StreetType streetType)
        {
            switch (streetType)
            {
                case StreetType.STREET:
                    return Translator.GetText("StreetAbbreviationString");
                case StreetType.LANE:
                    return Translator.GetText("LaneAbbreviationString");
                case StreetType.SQUARE:
                    return Translator.GetText("SquareAbbreviationString");
                case StreetType.BOULEVARD:
                    return Translator.GetText("BoulevardAbbreviationString");
                case StreetType.DRIVEWAY:
                    return Translator.GetText("DrivewayAbbreviationString");
                case StreetType.DESCENT:
                    return Translator.GetText("DescentAbbreviationString");
                case StreetType.AVENUE:
                    return Translator.GetText("AvenueAbbreviationString");
                case StreetType.HIGHWAY:
                    return Translator.GetText("HighwayAbbreviationString");
                case StreetType.DISTRICT:
                    return Translator.GetText("DistrictAbbreviationString");
                case StreetType.QUAY:
                    return Translator.GetText("QuayAbbreviationString");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the unit-kind prefix shown before ApartmentNumber; callers above use it only in
        /// the non-private branches, though PRIVATE_BUILDING also has an entry.
        /// </summary>
        private static string GetApartmentAbbreviation(ApartmentType apartmentType)
        {
            switch (apartmentType)
            {
                case ApartmentType.APARTMENT:
                    return Translator.GetText("ApartmentAbbreviationString");
                case ApartmentType.COMMERCIAL:
                    return Translator.GetText("CommercialAbbreviationString");
                case ApartmentType.STORAGE:
                    return Translator.GetText("StorageAbbreviationString");
                case ApartmentType.GARAGE:
                    return Translator.GetText("GarageAbbreviationString");
                case ApartmentType.PRIVATE_BUILDING:
                    return Translator.GetText("PrivateBuildingAbbreviationString");
                case ApartmentType.OTHER:
                    return Translator.GetText("OtherAbbreviationString");
                case ApartmentType.PARKING_PLACE:
                    return Translator.GetText("ParkingAbbreviationString");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the localized word for the section kind; the callers only reach it when
        /// SectionType has a value and SectionNumber is non-empty.
        /// </summary>
        private static string GetSectionType(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.ENTRANCE:
                    return Translator.GetText("EntranceString");
                case SectionType.HOUSING:
                    return Translator.GetText("HousingString");
                case SectionType.PARKING:
                    return Translator.GetText("ParkingString");
                case SectionType.SECTION:
                    return Translator.GetText("SectionString");
                case SectionType.FRONT:
                    return Translator.GetText("FrontString");
                default:
                    return string.Empty;
            }
        }
    }
}
