/*
 * Serializable payload for posting a comment to a publication: the publication id, the Payload
 * string and its ContentType, written under the JSON keys publicationId, payload and messageType.
 */
using VALBETRA.Core.Units.Files.Enums;
using Newtonsoft.Json;
namespace VALBETRA.Core.Units.Publications.DTO
{
    public class AddCommentData
    {
        [JsonProperty(PropertyName = "messageType")]
        public ContentType MessageType { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public string Payload { get; set; }
        
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }
        
        public AddCommentData(string publicationId, string payload, ContentType messageType)
        {
            PublicationId = publicationId;
            Payload = payload;
            MessageType = messageType;
        }
    }
}
