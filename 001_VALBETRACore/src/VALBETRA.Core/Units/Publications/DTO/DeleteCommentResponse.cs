/*
 * Response body of the comment delete call, carrying commentsCount.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class DeleteCommentResponse
    {
        [JsonProperty(PropertyName = "commentsCount")]
        public int CommentsCount { get; set; }
    }
}
