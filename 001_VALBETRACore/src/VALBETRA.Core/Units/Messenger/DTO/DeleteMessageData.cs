/*
 * Identifies one message in one conversation for deletion.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class DeleteMessageData
	{
		/// <summary>
		/// Parameterless constructor for the deserializer, which fills the fields afterwards.
		/// </summary>
		public DeleteMessageData()
		{
		}

		public DeleteMessageData(string conversationId, string messageId)
		{
			ConversationId = conversationId;
			MessageId = messageId;
		}

		[JsonProperty(PropertyName = "groupId")]
		public string ConversationId;
		[JsonProperty(PropertyName = "messageId")]
		public string MessageId;
	}
}
