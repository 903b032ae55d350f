/*
 * Describes a subscribed user by id, avatar link and two text values, all read from JSON.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class SubscribedUser
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }
        [JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }
        /// <summary>
        /// The JSON key name is stored in ShortName, so code must read ShortName; no Name property
        /// exists.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string ShortName { get; set; }
        
    }
}
