/*
 * Request for a batch of a conversation's messages, starting from a given index, with a hash of
 * the messages the client already holds.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class GetMessagesData
	{
		public GetMessagesData(string conversationId, long startMessageIndex, int count, string messagesHash)
		{
			ConversationId = conversationId;
			StartMessageIndex = startMessageIndex;
			Count = count;
			MessagesHash = messagesHash;
		}

		[JsonProperty(PropertyName = "groupId")]
		public string ConversationId;

		/// <summary>
		/// StartMessageIndex goes out under the JSON key "lastMessageIndex".
		/// </summary>
		[JsonProperty(PropertyName = "lastMessageIndex")]
		public long StartMessageIndex;

		/// <summary>
		/// The maximum number of messages requested.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public int Count;

		[JsonProperty(PropertyName = "messagesHash")]
		public string MessagesHash;
	}
}
