using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// A message as the server sends it, with its sender.
    /// </summary>
    public class MessageDTO
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public string ConversationId { get; set; }

        [JsonProperty(PropertyName = "index")]
        public long Index { get; set; }

        [JsonProperty(PropertyName = "type")]
        public ContentType MessageType { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public string Payload { get; set; }

        [JsonProperty(PropertyName = "status")]
        public MessageStatus Status { get; set; }

        [JsonProperty(PropertyName = "createTime")]
        public long CreateTime { get; set; }

        [JsonProperty(PropertyName = "serverReceiveTime")]
        public long ServerReceiveTime { get; set; }

        [JsonProperty(PropertyName = "editTime")]
        public long? EditTime { get; set; }

        [JsonProperty(PropertyName = "liked")]
        public bool? Liked { get; set; }

        [JsonProperty(PropertyName = "likesCount")]
        public int? LikesCount { get; set; }

        [JsonProperty(PropertyName = "replyToMessage")]
        public ReplyToMessage ReplyToMessage { get; set; }

        [JsonProperty(PropertyName = "senderUserId")]
        public string SenderId { get; set; }

        [JsonProperty(PropertyName = "senderAvatarLink")]
        public string SenderAvatarLink { get; set; }

        [JsonProperty(PropertyName = "senderFirstName")]
        public string SenderFirstName { get; set; }

        [JsonProperty(PropertyName = "senderLastName")]
        public string SenderLastName { get; set; }

        [JsonProperty(PropertyName = "senderUpdateTime")]
        public long SenderUpdateTime { get; set; }
    }
}
