/*
 * Carries one user's link to an apartment, together with a flat snapshot of the association,
 * building, address and permissions around it, as received from JSON. It extends
 * LocalNotificationData, so the same object can be passed wherever that base type is expected.
 * Newtonsoft.Json fills every member straight from the JsonProperty mappings, and no logic runs
 * here.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Users.DTO;

namespace VALBETRA.Core.Units.Associations.Models.Apartments
{
    public class UserApartment : LocalNotificationData
    {
        /// <summary>
        /// UserApartmentId is a public field rather than a property. Its JsonProperty attribute
        /// still makes Newtonsoft.Json read and write it under userApartmentId.
        /// </summary>
        [JsonProperty(PropertyName = "userApartmentId")]
        public string UserApartmentId;
        [JsonProperty(PropertyName = "apartmentId")]
        public string ApartmentId { get; set; }
        [JsonProperty(PropertyName = "apartmentNumber")]
        public string ApartmentNumber { get; set; }
        [JsonProperty(PropertyName = "roleInApartment")]
        public RoleInApartment RoleInApartment { get; set; }
        [JsonProperty(PropertyName = "status")]
        public ApartmentStatus Status { get; set; }
        [JsonProperty(PropertyName = "associationType")]
        public AssociationsType AssociationType { get; set; }
        [JsonProperty(PropertyName = "apartmentType")]
        public ApartmentType ApartmentType { get; set; }
        [JsonProperty(PropertyName = "associationName")]
        public string AssociationName { get; set; }
        [JsonProperty(PropertyName = "associationLogoLink")]
        public string AssociationLogoLink { get; set; }
        [JsonProperty(PropertyName = "associationId")]
        public string AssociationId { get; set; }
        [JsonProperty(PropertyName = "buildingId")]
        public string BuildingId
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "regionName")]
        public string RegionName { get; set; }
        [JsonProperty(PropertyName = "cityName")]
        public string CityName { get; set; }
        [JsonProperty(PropertyName = "cityType")]
        public CityType CityType { get; set; }
        [JsonProperty(PropertyName = "streetName")]
        public string StreetName { get; set; }
        [JsonProperty(PropertyName = "streetType")]
        public StreetType StreetType { get; set; }
        [JsonProperty(PropertyName = "buildingNumber")]
        public string BuildingNumber { get; set; }
        /// <summary>
        /// These plain int counts default to 0 when the key is missing. A JSON null for them makes
        /// Newtonsoft.Json throw, unlike the nullable members further down.
        /// </summary>
        [JsonProperty(PropertyName = "waitingForApprovalRequestsCount")]
        public int WaitingForApprovalRequestsCount { get; set; }
        [JsonProperty(PropertyName= "invitedRequestsCount")]
        public int InvitedRequestsCount { get; set; }
        [JsonProperty(PropertyName = "sectionNumber")]
        public string SectionNumber { get; set; }
        /// <summary>
        /// Nullable, so a missing section type stays null instead of taking the enum's default
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "sectionType")]
        public SectionType? SectionType { get; set; }
        /// <summary>
        /// Some members use a JSON key unlike their name: actions feeds ActionsFromApartment and
        /// pan feeds PersonalAccountNumber. Renaming the property keeps the wire format, but
        /// changing the key breaks it. ActionsFromApartment is null when actions is absent, so
        /// callers reading its flags need a null check.
        /// </summary>
        [JsonProperty(PropertyName = "actions")]
        public ActionsFromApartment ActionsFromApartment { get; set; }
        [JsonProperty(PropertyName = "financeEnabled")]
        public bool FinanceEnabled { get; set; }
        [JsonProperty(PropertyName = "associationCoverLink")]
        public string AssociationCoverLink { get; set; }
        [JsonProperty(PropertyName = "demoAssociation")]
        public bool DemoAssociation { get; set; }
        [JsonProperty(PropertyName = "apartmentGroups")]
        public List<string> ApartmentGroups { get; set; }
        [JsonProperty(PropertyName = "pan")]
        public string PersonalAccountNumber { get; set; }
        [JsonProperty(PropertyName = "size")]
        public double? Size { get; set; }
        [JsonProperty(PropertyName = "livingSize")]
        public double? LivingSize { get; set; }
        [JsonProperty(PropertyName = "heatingSize")]
        public double? HeatingSize { get; set; }
        /// <summary>
        /// The JSON object's property names become the string keys of this dictionary. The
        /// dictionary stays null if empties is absent.
        /// </summary>
        [JsonProperty(PropertyName = "empties")]
        public Dictionary<string, EmptyInfo> Empties { get; set; }
        [JsonProperty(PropertyName = "allowedVotingTypes")]
        public List<VotingType> AllowedVotingTypes { get; set; }
        /// <summary>
        /// Nullable, so a missing buildingsCount can be told apart from zero buildings.
        /// </summary>
        [JsonProperty(PropertyName = "buildingsCount")]
        public int? BuildingsCount { get; set; }
    }
}
