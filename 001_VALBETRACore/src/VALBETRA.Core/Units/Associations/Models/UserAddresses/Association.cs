/*
 * Holds one association the user belongs to, as read from the server's JSON, together with the
 * Apartment objects the user has in it. Card wraps either one of these or a RequestedAddress, and
 * UserCards lists those cards with their own empties map.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Publications.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.UserAddresses
{
    /// <summary>
    /// An association the user belongs to, with the user's apartments in it.
    /// </summary>
    public class Association
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public AssociationsType Type { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "logoLink")]
        public string LogoLink { get; set; }

        [JsonProperty(PropertyName = "coverLink")]
        public string CoverLink { get; set; }

        /// <summary>
        /// Demo, Finance and MeetingEnabled are plain bools, so a missing key reads as false, and a
        /// feature that is off looks the same as a field that was not sent.
        /// </summary>
        [JsonProperty(PropertyName = "demo")]
        public bool Demo { get; set; }

        [JsonProperty(PropertyName = "finance")]
        public bool Finance { get; set; }

        [JsonProperty(PropertyName = "meetingEnabled")]
        public bool MeetingEnabled { get; set; }

        /// <summary>
        /// This count is its own JSON field; nothing here sums it from the apartments'
        /// RequestsCount. Like BuildingsCount, it reads as 0 when absent.
        /// </summary>
        [JsonProperty(PropertyName = "requestsCount")]
        public int RequestsCount { get; set; }

        [JsonProperty(PropertyName = "buildingsCount")]
        public int BuildingsCount { get; set; }

        /// <summary>
        /// This list and the ones below are left null when their key is absent; an empty JSON array
        /// gives an empty list instead.
        /// </summary>
        [JsonProperty(PropertyName = "groupIds")]
        public List<string> GroupIds { get; set; }

        [JsonProperty(PropertyName = "apartments")]
        public List<Apartment> Apartments { get; set; }

        [JsonProperty(PropertyName = "allowedVotingTypes")]
        public List<VotingType> AllowedVotingTypes { get; set; }

        /// <summary>
        /// The create and answer lists are independent, so a publication type may appear in one and
        /// not in the other.
        /// </summary>
        [JsonProperty(PropertyName = "publicationTypesAllowedToCreate")]
        public List<PublicationsType> PublicationTypesAllowedToCreate { get; set; }

        [JsonProperty(PropertyName = "publicationTypesAllowedToAnswer")]
        public List<PublicationsType> PublicationTypesAllowedToAnswer { get; set; }

        [JsonProperty(PropertyName = "empties")]
        public Dictionary<string, EmptyInfo> Empties { get; set; }
    }
}
