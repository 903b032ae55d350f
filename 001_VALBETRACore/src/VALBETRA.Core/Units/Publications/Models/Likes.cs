/*
 * Holds a liked flag and a like count, mapped from the JSON keys "liked" and "likes".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class Likes
    {
        [JsonProperty(PropertyName = "liked")]
        public bool IsLiked { get; set; }

        [JsonProperty(PropertyName = "likes")]
        public int LikesCount { get; set; }
    }
}
