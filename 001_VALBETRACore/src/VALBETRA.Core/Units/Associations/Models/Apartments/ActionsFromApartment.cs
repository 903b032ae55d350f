/*
 * Holds the per-apartment permission flags that Newtonsoft.Json reads from camelCase keys such as
 * answerPoll. Any key missing from the payload leaves its flag false.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Apartments
{
    public class ActionsFromApartment
    {
        [JsonProperty(PropertyName = "answerPoll")]
        public bool AnswerPoll { get; set; }
        [JsonProperty(PropertyName = "answerVoting")]
        public bool AnswerVoting { get; set; }
        [JsonProperty(PropertyName = "createDiscussion")]
        public bool CreateDiscussion { get; set; }
        [JsonProperty(PropertyName = "createPoll")]
        public bool CreatePoll { get; set; }
        [JsonProperty(PropertyName = "createVoting")]
        public bool CreateVoting { get; set; }
    }
}
