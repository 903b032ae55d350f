/*
 * Deserialization target for the JSON reply to adding a comment: the new id, createTime as a long,
 * a line2 string and a commentsCount integer.
 */
using VALBETRA.Core.Units.Files.Enums;
using Newtonsoft.Json;
namespace VALBETRA.Core.Units.Publications.DTO
{
    public class AddCommentResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        
        [JsonProperty(PropertyName = "createTime")]
        public long CreateTime { get; set; }

        [JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }
        
        [JsonProperty(PropertyName = "commentsCount")]
        public int CommentsCount { get; set; }
    }
}
