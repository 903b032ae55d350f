/*
 * Builds the outgoing body for a new message from a stored MessageEntity.
 */
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Entities;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class SendMessageData
	{
		/// <summary>
		/// Copies five fields. The Id, index, status and server time are not sent, because the
		/// server assigns them and returns them in SendMessageResponse.
		/// </summary>
		public SendMessageData(MessageEntity message)
		{
			ConversationId = message.ConversationId;
			CreateTime = message.CreateTime;
			Payload = message.Payload;
			MessageType = message.MessageType;
			ReplyMessageId = message.ReplyToMessageId;
		}

		/// <summary>
		/// Stays null when the message is not a reply.
		/// </summary>
		[JsonProperty(PropertyName = "replyToMessageId")]
		public string ReplyMessageId;

		[JsonProperty(PropertyName = "groupId")]
		public string ConversationId;

		[JsonProperty(PropertyName = "createTime")]
		public long CreateTime;

		[JsonProperty(PropertyName = "payload")]
		public string Payload;

		[JsonProperty(PropertyName = "type")]
		public ContentType MessageType;
	}
}
