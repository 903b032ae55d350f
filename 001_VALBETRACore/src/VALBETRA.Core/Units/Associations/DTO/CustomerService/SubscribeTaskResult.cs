/*
 * Reply to a task subscription, with the new subscription state and the subscriber count.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class SubscribeTaskResult
    {
        [JsonProperty(PropertyName = "subscribed")]
        public bool Subscribed { get; set; }
        
        [JsonProperty(PropertyName = "subscribersCount")]
        public int SubscribersCount { get; set; }
    }
}
