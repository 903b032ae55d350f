/*
 * A minimal id and name pair used for the apartment and building references of a full task.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class FullTaskPropertyData
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
