using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models
{
    /// <summary>
    /// A position in the association's governing body and the user who holds it.
    /// </summary>
    public class PositionInfo
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "userAvatarLink")]
        public string UserAvatarLink { get; set; }

        [JsonProperty(PropertyName = "positionName")]
        public string PositionName { get; set; }
    }
}
