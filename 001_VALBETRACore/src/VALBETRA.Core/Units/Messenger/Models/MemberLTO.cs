using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// The line under a member's name (his address or role), as the server gives it.
    /// </summary>
    public class MemberLTO
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }
    }
}
