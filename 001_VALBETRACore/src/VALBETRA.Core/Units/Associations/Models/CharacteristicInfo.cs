using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models
{
    /// <summary>
    /// A characteristic of a building or an apartment with its value.
    /// </summary>
    public class CharacteristicInfo
    {
        [JsonProperty(PropertyName = "characteristic")]
        public Characteristic Characteristic { get; set; }

        [JsonProperty(PropertyName = "characteristicsValue")]
        public string CharacteristicsValue { get; set; }
    }
}
