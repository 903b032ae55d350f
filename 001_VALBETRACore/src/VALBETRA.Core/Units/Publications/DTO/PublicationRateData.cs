/*
 * JSON rating data for a publication, namely the caller's rate and the like and dislike totals,
 * which ToPublicationRate turns into the PublicationRate model.
 */
using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class PublicationRateData
    {
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "userRate")]
        public RateType? Value { get; set; }

        [JsonProperty(PropertyName = "likeCount")]
        public int LikeCount { get; set; }

        [JsonProperty(PropertyName = "dislikeCount")]
        public int DislikeCount { get; set; }

        /// <summary>
        /// Copies the fields one to one, except that a null Value becomes default(RateType), which
        /// is the enum's zero value.
        /// </summary>
        public PublicationRate ToPublicationRate()
        {
            return new()
            {
                PublicationId = PublicationId,
                DislikeCount = DislikeCount,
                LikeCount = LikeCount,
                Value = Value ?? default,
            };
        }
    }
}
