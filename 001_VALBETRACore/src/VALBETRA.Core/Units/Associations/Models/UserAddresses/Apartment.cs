/*
 * Holds one of the user's apartments as Newtonsoft.Json reads it from the server. Each property is
 * bound to a fixed camel-case JSON key by its JsonProperty attribute, so a C# property can be
 * renamed safely, but changing a PropertyName changes the wire format. Association carries a list
 * of these in its Apartments.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.UserAddresses
{
    /// <summary>
    /// One of the user's apartments in an association, with the user's role and the state of the link.
    /// </summary>
    public class Apartment
    {
        [JsonProperty(PropertyName = "apartmentId")]
        public string ApartmentId { get; set; }

        [JsonProperty(PropertyName = "userApartmentId")]
        public string UserApartmentId { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public string BuildingId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "fullName")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// A missing key leaves Type, Status and RoleInApartment at their enum's zero value.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public ApartmentType Type { get; set; }

        [JsonProperty(PropertyName = "status")]
        public ApartmentStatus Status { get; set; }

        [JsonProperty(PropertyName = "roleInApartment")]
        public RoleInApartment RoleInApartment { get; set; }

        [JsonProperty(PropertyName = "pan")]
        public string Pan { get; set; }

        /// <summary>
        /// Nullable, unlike the counts, so an absent or null size stays null rather than reading as
        /// 0. The same holds for LivingSize and HeatingSize.
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public double? Size { get; set; }

        [JsonProperty(PropertyName = "livingSize")]
        public double? LivingSize { get; set; }

        [JsonProperty(PropertyName = "heatingSize")]
        public double? HeatingSize { get; set; }

        /// <summary>
        /// A missing key reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "requestsCount")]
        public int RequestsCount { get; set; }

        /// <summary>
        /// Not initialised, so it is null when the JSON has no empties key; check it before a
        /// lookup.
        /// </summary>
        [JsonProperty(PropertyName = "empties")]
        public Dictionary<string, EmptyInfo> Empties { get; set; }
    }
}
