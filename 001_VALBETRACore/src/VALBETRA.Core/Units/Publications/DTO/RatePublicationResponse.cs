/*
 * JSON response giving a publication's like and dislike totals after it is rated.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class RatePublicationResponse
    {
        [JsonProperty(PropertyName = "likeCount")]
        public int LikeCount { get; set; }

        [JsonProperty(PropertyName = "dislikeCount")]
        public int DislikeCount { get; set; }
    }
}
