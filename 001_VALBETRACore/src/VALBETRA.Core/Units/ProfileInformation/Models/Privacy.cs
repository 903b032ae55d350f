/*
 * Pairs a privacy type with its chosen value for JSON exchange, plus a list of group id strings
 * under the key groupIds.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models
{
    public class Privacy
    {
        [JsonProperty(PropertyName = "privacyType")]
        public PrivacyType PrivacyType { get; set; }
        
        [JsonProperty(PropertyName = "privacyValue")]
        public PrivacyValue PrivacyValue { get; set; }
        
        [JsonProperty(PropertyName = "groupIds")]
        public List<string> GroupIds { get; set; }
    }
}
