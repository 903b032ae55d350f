/*
 * A conversation as the server returns it in lists and pages: settings, message index markers,
 * ownership, member count and a batch of messages.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using System.Collections.Generic;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class GetConversationResponseData
	{
		// Ссылка на администратора чата
		[JsonProperty(PropertyName = "adminUserId")]
		public string AdminUserId { get; set; }

		// Флаг является ли текущий клиент администратором чата
		[JsonProperty(PropertyName = "admin")]
		public bool IsAdmin { get; set; }

		// Флаг наличия
		[JsonProperty(PropertyName = "exists")]
		public bool Exist  { get; set; }
	
		/// <summary>
		/// The JSON key "id" carries the conversation id.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public string ConversationId { get; set; }

		// Index последнего доставленного к получателю сообщения
		[JsonProperty(PropertyName = "lastDeliveredMessageIndex")]
		public long LastDeliveredMessageIndex { get; set; }

		[JsonProperty(PropertyName = "lastMessageIndex")]
		public long LastMessageIndex { get; set; }

		// Index последнего отосланного сообщения
		[JsonProperty(PropertyName = "lastSentMessageIndex")]
		public long LastSendMessageIndex { get; set; }

		// Index последнего просмотренного сообщения
		[JsonProperty(PropertyName = "lastViewedMessageIndex")]
		public long LastViewMessageIndex { get; set; }
		
		/// <summary>
		/// Here the logo arrives as a link ("logoLink"), unlike the "logoFileId" in
		/// ConversationSettingsData.
		/// </summary>
		[JsonProperty(PropertyName = "logoLink")]
		public string Logo { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "notification")]
		public bool Notification { get; set; }

		[JsonProperty(PropertyName = "startMessageIndex")]
		public long StartMessageIndex { get; set; }

		/// <summary>
		/// Nullable, so a missing or null owner type stays null instead of defaulting to the first
		/// enum value.
		/// </summary>
		[JsonProperty(PropertyName = "ownerType")]
		public ConversationOwnerType? ConversationOwnerType { get; set; }
		
		/// <summary>
		/// The JSON key "ownerId" maps to this property.
		/// </summary>
		[JsonProperty(PropertyName = "ownerId")]
		public string ConversationOwnderId { get; set; }

		[JsonProperty(PropertyName = "totalUnread")]
		public int TotalUnread { get; set; }

		[JsonProperty(PropertyName = "type")]
		public ConversationType Type { get; set; }

		/// <summary>
		/// The position the server assigns to the conversation. The same kind of index appears in
		/// DiffConversations and ConversationDiffView.
		/// </summary>
		[JsonProperty(PropertyName = "index")]
		public int Index { get; set; }

		/// <summary>
		/// Timestamp of the last change to the conversation, as a long.
		/// </summary>
		[JsonProperty(PropertyName = "updateTime")]
		public long UpdateTime { get; set; }

		[JsonProperty(PropertyName = "interlocutorId")]
		public string InterlocutorId { get; set; }

		[JsonProperty(PropertyName = "membersCount")]
		public int MembersCount { get; set; }

		/// <summary>
		/// The messages sent along with the conversation. The list stays null when the key is
		/// absent.
		/// </summary>
		[JsonProperty(PropertyName = "messages")]
		public List<MessageDTO> Messages { get; set; }
		
		/// <summary>
		/// Activity flag under the JSON key "active".
		/// </summary>
		[JsonProperty(PropertyName = "active")]
		public bool Active { get; set; }
	}
}
