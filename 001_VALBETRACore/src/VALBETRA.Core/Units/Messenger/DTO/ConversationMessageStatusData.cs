/*
 * Server notice of a status change for a conversation's messages, with the indexes of the current
 * user's own deliveries and views.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class ConversationMessageStatusData
    {
		[JsonProperty("groupId")] public string ConversationId;
		[JsonProperty("status")] public MessageStatus Status;
		/// <summary>
		/// The JSON "index" maps to StatusMessageIndex.
		/// </summary>
		[JsonProperty("index")] public long StatusMessageIndex;
		[JsonProperty("selfDeliveredMessageIndex")] public long SelfDeliveredMessageIndex;
		[JsonProperty("selfViewedMessageIndex")] public long SelfViewedMessageIndex;
	}
}
