/*
 * Converts domain models from associations, profile transport and task data into AutocompleteItem
 * entries for autocomplete lists. Each model type has a single-item extension that returns null
 * for null input and copies chosen fields into Id, Title, Subtitle, ImageUrl or Additional, tagged
 * with the caller's AutocompleteType. Each matching list extension starts from a new list, returns
 * it empty for a null or empty source, skips null elements and maps the rest through the
 * single-item method in source order. Association mapping calls into the building and street list
 * mappers to fill Subitems, and GetUserStatusItems builds a fixed three-item list.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Factories.PropertyApply;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Common.Autocomplete.Factories
{
    /// <summary>
    /// Declared static because C# allows extension methods only in static classes, which lets
    /// callers write model.ToAutocompleteItem(type) directly on models and lists.
    /// </summary>
    public static class AutocompleteMapperFactory
    {
        /// <summary>
        /// The apartment name becomes the title and the section name the subtitle; the type tag is
        /// passed through unchanged.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this Apartment apartment, AutocompleteType autocompleteType)
        {
            if (apartment is null)
            {
                return null;
            }
            
            return new AutocompleteItem
            {
                Id = apartment.Id,
                Title = apartment.ApartmentName,
                Subtitle = apartment.SectionName,
                AutocompleteType = autocompleteType
            };
        }

        /// <summary>
        /// Never returns null; for example, three apartments with one null among them give a
        /// two-item list.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<Apartment> apartments, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();
            
            // Null and empty sources share this early return, so callers can use the result
            // without their own null check.
            if (apartments is null || !apartments.Any())
            {
                return result;
            }
            
            // Null elements are filtered before mapping, so the single-item null return never
            // lands in the list.
            result.AddRange(apartments
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }
        
        /// <summary>
        /// The association type picks which child collection becomes Subitems: garage co-ops list
        /// their buildings tagged GarageCoopName, and every other type lists its private-sector
        /// streets tagged Street.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this Association association, AutocompleteType autocompleteType, AssociationsType associationsType)
        {
            if (association is null)
            {
                return null;
            }

            // When the chosen collection is null, the null-conditional call leaves Subitems null
            // rather than an empty list, while an empty collection yields an empty list.
            AutocompleteItem item = new AutocompleteItem
            {
                Id = association.Id,
                Title = association.Name,
                Subtitle = association.Description,
                AutocompleteType = autocompleteType,
                Subitems = associationsType == AssociationsType.GARAGE_COOP
                    ? association.Buildings?.ToAutocompleteItems(AutocompleteType.GarageCoopName)
                    : association.PrivateSectorStreets?.ToAutocompleteItems(AutocompleteType.Street)
            };

            return item;
        }

        /// <summary>
        /// One associationsType is applied to every element, so a single call maps a list of
        /// associations of one kind.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<Association> associations, AutocompleteType autocompleteType, AssociationsType associationsType)
        {
            var result = new List<AutocompleteItem>();
            
            if (associations is null || !associations.Any())
            {
                return result;
            }
            
            result.AddRange(associations
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType, associationsType)));

            return result;
        }
        
        /// <summary>
        /// Id comes from CityId, the title is built by CityTypeFactory from the city type and name,
        /// and the region name becomes the subtitle.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this City city, AutocompleteType autocompleteType)
        {
            if (city is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = city.CityId,
                Title = CityTypeFactory.GetStringFromCityType(city.Type, city.Name),
                Subtitle = city.RegionName,
                AutocompleteType = autocompleteType
            };
        }

        public static List<AutocompleteItem> ToAutocompleteItems(this List<City> cities, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();
            
            if (cities is null || !cities.Any())
            {
                return result;
            }
            
            result.AddRange(cities
                .Where(y => y is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// The street type is turned into display text by StreetTypeStringFactory and shown as the
        /// subtitle under the street name.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this Street street, AutocompleteType autocompleteType)
        {
            if (street is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = street.Id,
                Title = street.Name,
                Subtitle = StreetTypeStringFactory.GetStringFromStreetType(street.Type),
                AutocompleteType = autocompleteType
            };
        }

        /// <summary>
        /// Also called by the association mapper for private-sector streets, which are tagged
        /// Street on that path.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<Street> streets, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();
            
            if (streets is null || !streets.Any())
            {
                return result;
            }
            
            result.AddRange(streets
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// The title is the translated building word, a space and the number, so Number 12 gives
        /// that word followed by " 12"; the subtitle is the translated association kind, " - " and
        /// the association name.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this Building building, AutocompleteType autocompleteType)
        {
            if (building is null)
            {
                return null;
            }

            // Stays empty when the association type matches no case below, which leaves the
            // subtitle starting with the separator, such as " - Name".
            string associationNameString = string.Empty;

            switch (building.AssociationType)
            {
                case AssociationsType.CONSTRUCTION:
                    associationNameString = Translator.GetText("ConstructionString");
                    break;
                case AssociationsType.HOUSING_COOP:
                    associationNameString = Translator.GetText("HousingCoopString");
                    break;
                case AssociationsType.HOUSING_OFFICE:
                    associationNameString = Translator.GetText("HousingOfficeString");
                    break;
                case AssociationsType.PRIVATE_SECTOR_COOP:
                    associationNameString = Translator.GetText("PrivateSectorCoopString");
                    break;
                case AssociationsType.GARAGE_COOP:
                    associationNameString = Translator.GetText("GarageCoopTitle");
                    break;
            }
            
            
            return new AutocompleteItem
            {
                Id = building.Id,
                Title = Translator.GetText("BuildingString") + " " + building.Number,
                Subtitle = associationNameString + " - " + building.AssociationName,
                AutocompleteType = autocompleteType
            };
        }

        /// <summary>
        /// The association mapper uses this to fill garage co-op subitems, passing GarageCoopName
        /// as the tag for every building.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<Building> buildings, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();
            
            if (buildings is null || !buildings.Any())
            {
                return result;
            }
            
            result.AddRange(buildings
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// The brand's own transport type goes into Additional and its logo link into ImageUrl.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this TransportBrand transportBrand, AutocompleteType autocompleteType)
        {
            if (transportBrand is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = transportBrand.Id,
                Title = transportBrand.Name,
                ImageUrl = transportBrand.LogoLink,
                AutocompleteType = autocompleteType,
                Additional = transportBrand.TransportType
            };
        }

        public static List<AutocompleteItem> ToAutocompleteItems(this List<TransportBrand> brands, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();
            
            if (brands is null || !brands.Any())
            {
                return result;
            }

            result.AddRange(brands
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// Unlike the brand mapper, the transport type stored in Additional comes from the caller
        /// rather than from the model.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this TransportModel model, AutocompleteType autocompleteType, Core.Units.ProfileInformation.Enums.TransportType transportType)
        {
            if (model is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = model.ModelId,
                Title = model.Name,
                AutocompleteType = autocompleteType,
                Additional = transportType
            };
        }

        /// <summary>
        /// Every model in the list receives the same caller-supplied transport type.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<TransportModel> models, AutocompleteType autocompleteType, Core.Units.ProfileInformation.Enums.TransportType transportType)
        {
            var result = new List<AutocompleteItem>();

            if (models is null || !models.Any())
            {
                return result;
            }

            result.AddRange(models
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType, transportType)));

            return result;
        }

        /// <summary>
        /// The color code goes into Additional alongside the color name, which becomes the title.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this TransportColor transportColor, AutocompleteType autocompleteType)
        {
            if (transportColor is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = transportColor.ColorId,
                Title = transportColor.Name,
                AutocompleteType = autocompleteType,
                Additional = transportColor.Code
            };
        }

        public static List<AutocompleteItem> ToAutocompleteItems(this List<TransportColor> colors, AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();

            if (colors is null || !colors.Any())
            {
                return result;
            }

            result.AddRange(colors
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// Builds a new list on each call with the three apartment roles in fixed order: owner,
        /// habitant, tenant. Each Id is the enum name, and each Title is the translation looked up
        /// with that same name as its key.
        /// </summary>
        public static List<AutocompleteItem> GetUserStatusItems()
        {
            return new List<AutocompleteItem>
            {
                new AutocompleteItem
                {
                    Id = RoleInApartment.OWNER.ToString(),
                    Title = Translator.GetText(RoleInApartment.OWNER.ToString()),
                    AutocompleteType = AutocompleteType.UserStatus
                },
                new AutocompleteItem
                {
                    Id = RoleInApartment.HABITANT.ToString(),
                    Title = Translator.GetText(RoleInApartment.HABITANT.ToString()),
                    AutocompleteType = AutocompleteType.UserStatus
                },
                new AutocompleteItem
                {
                    Id = RoleInApartment.TENANT.ToString(),
                    Title = Translator.GetText(RoleInApartment.TENANT.ToString()),
                    AutocompleteType = AutocompleteType.UserStatus
                },
            };
        }

        /// <summary>
        /// The title is the user's full name taken from UserName, and the avatar link becomes
        /// ImageUrl.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this TaskResponsibleUser responsibleUser,
            AutocompleteType autocompleteType)
        {
            if (responsibleUser is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = responsibleUser.UserId,
                Title = responsibleUser.UserName.FullName,
                AutocompleteType = autocompleteType,
                ImageUrl = responsibleUser.AvatarLink
            };
        }

        public static List<AutocompleteItem> ToAutocompleteItems(this List<TaskResponsibleUser> responsibleUsers,
            AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();

            if (responsibleUsers is null || !responsibleUsers.Any())
            {
                return result;
            }

            result.AddRange(responsibleUsers
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }

        /// <summary>
        /// Only Id and Name are copied, so Subtitle, ImageUrl and Additional stay unset.
        /// </summary>
        public static AutocompleteItem ToAutocompleteItem(this FullTaskPropertyData responsibleUser,
            AutocompleteType autocompleteType)
        {
            if (responsibleUser is null)
            {
                return null;
            }

            return new AutocompleteItem
            {
                Id = responsibleUser.Id,
                Title = responsibleUser.Name,
                AutocompleteType = autocompleteType
            };
        }

        /// <summary>
        /// Uses the same null, empty and null-element handling as the other list mappers.
        /// </summary>
        public static List<AutocompleteItem> ToAutocompleteItems(this List<FullTaskPropertyData> responsibleUsers,
            AutocompleteType autocompleteType)
        {
            var result = new List<AutocompleteItem>();

            if (responsibleUsers is null || !responsibleUsers.Any())
            {
                return result;
            }

            result.AddRange(responsibleUsers
                .Where(x => x is not null)
                .Select(x => x.ToAutocompleteItem(autocompleteType)));

            return result;
        }
    }
}
