/*
 * Server notice that a message's text was edited, with the new payload and edit time.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class MessageEditedData
	{
		[JsonProperty(PropertyName = "groupId")]
		public string ConversationId;

		[JsonProperty(PropertyName = "messageId")]
		public string MessageId;

		[JsonProperty(PropertyName = "payload")]
		public string Payload;

		[JsonProperty(PropertyName = "editTime")]
		public long EditTime;
	}
}
