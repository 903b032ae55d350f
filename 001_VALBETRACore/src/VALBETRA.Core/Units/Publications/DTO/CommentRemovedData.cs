/*
 * JSON data that names a removed comment and its publication, plus a count field.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class CommentRemovedData
    {
        [JsonProperty(PropertyName = "commentId")]
        public string CommentId { get; set; }

        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }
    }
}
