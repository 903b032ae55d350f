/*
 * A publication's rating state as JSON: the rate from "userRate" and the like and dislike totals.
 */
using VALBETRA.Core.Units.Publications.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationRate
    {
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        /// <summary>
        /// Named Value in C# but serialized under the key "userRate".
        /// </summary>
        [JsonProperty(PropertyName = "userRate")]
        public RateType Value { get; set; }

        [JsonProperty(PropertyName = "likeCount")]
        public int LikeCount { get; set; }

        [JsonProperty(PropertyName = "dislikeCount")]
        public int DislikeCount { get; set; }
    }
}
