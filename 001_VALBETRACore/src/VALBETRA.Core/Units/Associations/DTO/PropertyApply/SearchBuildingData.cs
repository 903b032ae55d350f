/*
 * Builds a building search from a street id and a number, with activeOnly starting as true and a
 * fixed list of two association type strings.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.PropertyApply
{
    public class SearchBuildingData
    {
        [JsonProperty(PropertyName = "streetId")]
        public string StreetId { get; set; }

        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }


        [JsonProperty(PropertyName = "activeOnly")]
        public bool ActiveOnly = true;

        /// <summary>
        /// Field initializers run before the constructor body, so every instance starts with these
        /// two type strings and activeOnly set to true unless a caller changes them afterwards.
        /// </summary>
        [JsonProperty(PropertyName = "associationTypes")]
        public List<string> AssociationTypes = new List<string> {"HOUSING_COOP", "HOUSING_OFFICE"};

        public SearchBuildingData(string number, string streetId, AssociationsType associationsType)
        {
            this.Number = number;
            this.StreetId = streetId;
        }
    }
}
