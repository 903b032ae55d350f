/*
 * Shape of one comment as exchanged through Newtonsoft.Json. Each property maps to the key named
 * in its attribute, and the author and like data are nested objects.
 */
using VALBETRA.Core.Units.Files.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class Comment
    {
        [JsonProperty(PropertyName = "type")]
        public ContentType MessageType { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public string Payload { get; set; }

        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Kept as the raw 64-bit value from "createTime"; nothing here converts it.
        /// </summary>
        [JsonProperty(PropertyName = "createTime")]
        public long CreateTime { get; set; }

        [JsonProperty(PropertyName = "userInfo")]
        public CommentUser UserInfo { get; set; }

        /// <summary>
        /// The JSON key "liked" holds the whole Likes object, not a boolean.
        /// </summary>
        [JsonProperty(PropertyName = "liked")]
        public Likes CommentLikes { get; set; }
    }
}
