/*
 * Carries one new comment together with a count, read from the JSON keys "count" and "commentDto".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class AddCommentNotification
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "commentDto")]
        public Comment Comment { get; set; }
    }
}
