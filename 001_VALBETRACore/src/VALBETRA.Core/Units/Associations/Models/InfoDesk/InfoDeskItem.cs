/*
 * An info desk entry with name, description and its contacts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.InfoDesk
{
    public class InfoDeskItem
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// The JSON key "items" fills Contacts.
        /// </summary>
        [JsonProperty(PropertyName = "items")]
        public List<InfoDeskContact> Contacts { get; set; }
    }
}
