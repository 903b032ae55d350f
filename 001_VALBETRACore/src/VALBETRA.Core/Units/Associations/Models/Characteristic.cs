using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models
{
    /// <summary>
    /// The name of a characteristic.
    /// </summary>
    public class Characteristic
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
