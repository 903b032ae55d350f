// A stand-in of the app's backend, written for this project: finding an association by address. It serves the place
// autocomplete and reverse geocoding routes that GoogleSearchApiService calls (the setting GoogleApiUri points them
// at {BaseUri}/maps/api) from the seed's addresses, the association search by that address, the dictionaries of
// cities, streets, houses and flats, and the request to add an association that is not there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.DTO.PropertyApply;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.SearchAddress.API.ApiCommands;
using VALBETRA.Core.Units.SearchAddress.DTO;
using VALBETRA.Core.Units.SearchAddress.Models;

namespace Backend
{
    internal static class AddressSearchApi
    {
        public static void Register(BackendServer server)
        {
            server.Map("POST", ApiType.Associations, AssociationSearchApiCommand.StrictSearch, call => Search(call, strict: true));
            server.Map("POST", ApiType.Associations, AssociationSearchApiCommand.UnstrictSearch, call => Search(call, strict: false));
            server.Map("GET", ApiType.Associations, AssociationSearchApiCommand.AssociationInfo, call =>
            {
                var association = call.World.Association(call.Arg(0));
                return new AssociationInfo
                {
                    AssociationId = association.Id, AssociationName = association.Name, AssociationAddress = association.Address, AssociationType = association.Type,
                };
            });

            server.Map("POST", ApiType.AssociationsDictionaries, PropertyApplyApiCommand.SearchCities, call =>
                World.Page(call.World.Seed.Associations.Where(x => ProfileApi.Matches(x.City, call.Read<SearchData>()?.Name)).GroupBy(x => x.CityId)
                   .Select(x => new City { CityId = x.Key, Name = x.First().City, Type = x.First().CityType, RegionName = x.First().RegionName }),
                    call.Int(0, 0), call.Int(1, 20)));
            server.Map("POST", ApiType.AssociationsDictionaries, PropertyApplyApiCommand.SearchStreets, call =>
            {
                var data = call.Read<SearchStreetData>();
                return World.Page(call.World.Seed.Associations.Where(x => (data?.CityId == null || x.CityId == data.CityId) && ProfileApi.Matches(x.Street, data?.Name))
                   .GroupBy(x => x.StreetId).Select(x => new Street { Id = x.Key, Name = x.First().Street, Type = x.First().StreetType }),
                    call.Int(0, 0), call.Int(1, 20));
            });
            server.Map("POST", ApiType.Associations, PropertyApplyApiCommand.SearchAssociations, call =>
            {
                var data = call.Read<SearchAssociationData>();
                return World.Page(call.World.Seed.Associations.Where(x => (data?.CityId == null || x.CityId == data.CityId) && ProfileApi.Matches(x.Name, data?.Name))
                   .Select(x => new Association
                   {
                       Id = x.Id, Name = x.Name, Description = x.Description, PrivateSectorStreets = new List<Street>(),
                       Buildings = x.Buildings.Select(b => Building(x, b)).ToList(),
                   }), call.Int(0, 0), call.Int(1, 20));
            });
            server.Map("POST", ApiType.Associations, PropertyApplyApiCommand.SearchBuildings, call =>
            {
                var data = call.Read<SearchBuildingData>();
                return World.Page(call.World.Seed.Associations.Where(x => data?.StreetId == null || x.StreetId == data.StreetId)
                   .SelectMany(x => x.Buildings.Where(b => ProfileApi.Matches(b.Number, data?.Number)).Select(b => Building(x, b))), call.Int(0, 0), call.Int(1, 20));
            });
            server.Map("POST", ApiType.Associations, PropertyApplyApiCommand.SearchApartments, call =>
            {
                var data = call.Read<SearchAssociationApartmentData>();
                return World.Page(call.World.AllApartments().Where(x => (data?.AssociationId == null || x.Association.Id == data.AssociationId) &&
                                                                        (data?.BuildingId == null || x.Building.Id == data.BuildingId) &&
                                                                        (data?.StreetId == null || x.Association.StreetId == data.StreetId) &&
                                                                        ProfileApi.Matches(x.Apartment.Number, data?.Number))
                   .Select(x => new Apartment { Id = x.Apartment.Id, ApartmentName = x.Apartment.Number, SectionName = x.Apartment.Section, ApartmentType = x.Apartment.Type }),
                    call.Int(0, 0), call.Int(1, 20));
            });
            server.Map("POST", ApiType.Feedback, PropertyApplyApiCommand.AddRequest, call =>
            {
                var data = call.Read<AddAssociationRequestData>();
                call.World.Console.WriteLine($"[backend] association requested by {call.User.Id}: {data?.AddressText} ({data?.ContactsText})");
                return null;
            });
        }

        private static Building Building(SeedAssociation association, SeedBuilding building) => new Building
        {
            Id = building.Id, Number = building.Number, AssociationName = association.Name, AssociationType = association.Type,
        };

        /// <summary>
        /// The seed's houses as a place search names them: "Street 12, City".
        /// </summary>
        private static IEnumerable<(SeedAssociation Association, SeedBuilding Building, string Address)> Places(World world) =>
            world.Seed.Associations.SelectMany(a => a.Buildings.Select(b => (a, b, $"{a.Street} {b.Number}, {a.City}")));

        private static object Search(Call call, bool strict)
        {
            string query = call.Read<AssociationSearchData>()?.Query ?? string.Empty;
            string number = Regex.Matches(query, @"\b\d+[\p{L}]?\b").Select(x => x.Value).FirstOrDefault();
            var found = call.World.Seed.Associations.Where(x => query.Contains(x.Street, StringComparison.OrdinalIgnoreCase) ||
                                                                query.Contains(x.Street.Split(' ')[0], StringComparison.OrdinalIgnoreCase))
               .SelectMany(a => a.Buildings.Where(b => !strict || b.Number == number).Select(b => (a, b)))
               .Select(x => new SearchedAssociation
               {
                   AssociationId = x.a.Id, AssociationName = x.a.Name, Address = $"{x.a.Street} {x.b.Number}, {x.a.City}", BuildingId = x.b.Id,
               }).ToList();
            return new AssociationSearchResponse { Associations = found, BuildingNumber = number, BuildingNumberPresent = number != null };
        }

        /// <summary>
        /// Google's place/autocomplete/json and geocode/json, answered from the seed's addresses.
        /// </summary>
        public static object Google(World world, string path, IQueryCollection query)
        {
            lock (world)
            {
                if (path.EndsWith("/place/autocomplete/json", StringComparison.Ordinal))
                {
                    // Only input is read; Google's Place Autocomplete also takes key, location,
                    // language and other parameters and answers REQUEST_DENIED without a valid
                    // key, which this stub never checks.
                    string input = query["input"].ToString();
                    var words = input.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A place matches only when every word of the input occurs in its seed
                    // address, and each prediction gets just a description, while Google also
                    // matches prefixes and near spellings and gives each prediction a place id.
                    var predictions = Places(world).Where(x => words.Length > 0 && words.All(w => x.Address.Contains(w, StringComparison.OrdinalIgnoreCase)))
                       .Select(x => new GooglePrediction { Description = x.Address }).ToList();
                    return new GoogleSearchResponse { Predictions = predictions, Status = predictions.Count > 0 ? "OK" : "ZERO_RESULTS" };
                }

                if (path.EndsWith("/geocode/json", StringComparison.Ordinal))
                {
                    var parts = query["latlng"].ToString().Split(',');
                    if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat) ||
                        !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
                        return new GoogleGeocodeResponse { Results = new List<GeocodeResult>(), Status = "INVALID_REQUEST" };

                    // The single result is the seed house nearest in squared degrees of latitude
                    // and longitude, whereas Google's reverse geocoding returns several results,
                    // ordered from the most to the least precise address.
                    var nearest = Places(world).OrderBy(x => Math.Pow(x.Association.Latitude - lat, 2) + Math.Pow(x.Association.Longitude - lng, 2)).First();
                    return new GoogleGeocodeResponse
                    {
                        Status = "OK",
                        Results = new List<GeocodeResult>
                        {
                            new GeocodeResult
                            {
                                // Only the formatted address and the street number, route and
                                // locality components are filled; Google also lists components
                                // such as administrative areas, country and postal code, and gives
                                // each result a place id and geometry.
                                FormattedAddress = nearest.Address,
                                AddressComponents = new List<AddressComponent>
                                {
                                    new AddressComponent { LongName = nearest.Building.Number, ShortName = nearest.Building.Number, Types = new List<string> { "street_number" } },
                                    new AddressComponent { LongName = nearest.Association.Street, ShortName = nearest.Association.Street, Types = new List<string> { "route" } },
                                    new AddressComponent { LongName = nearest.Association.City, ShortName = nearest.Association.City, Types = new List<string> { "locality" } },
                                },
                            },
                        },
                    };
                }

                throw ApiError.NotFound;
            }
        }
    }
}
