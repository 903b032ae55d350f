/*
 * One community entry of a public user profile. It holds the address, id, name, logo link,
 * position, a neighbour flag and the community type. It also lists the apartments held there and
 * the community's buildings, each building with its own address and apartment list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Users.DTO
{
    public class UserProfileAssociation
    {
        [JsonProperty("address")]
        public string Address { get; set; }
        /// <summary>
        /// Квартиры в данном сообществе
        /// </summary>
        [JsonProperty("apartments")]
        public List<string> Apartments { get; set; }

        /// <summary>
        /// Здания, принадлежащие сообществу
        /// </summary>
        [JsonProperty("buildings")]
        public List<UserProfileBuilding> Buildings { get; set; }

        [JsonProperty("associationId")]
        public string AssociationId { get; set; }

        [JsonProperty("logoLink")]
        public string LogoLink { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("neighbour")]
        public bool Neighbour { get; set; }

        [JsonProperty("position")]
        public string Position { get; set; }

        /// <summary>
        /// Uses the same AssociationsType enum as AssociationInfo.
        /// </summary>
        [JsonProperty("associationType")]
        public Associations.Enums.AssociationsType AssociationType { get; set; }
    }
}
