/*
 * Local database row for a conversation, holding the fields that the DTOs above read and write.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VALBETRA.Core.Units.Database.Entities;
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Entities
{
	/// <summary>
	/// Stored in the "Conversations" table.
	/// </summary>
	[Table("Conversations")]
	public class ConversationEntity : Entity
	{
		public string ConversationId { get; set; }
		public string AdminUserId { get; set; }
		/// <summary>
		/// Nullable, so "unknown" stays distinct from false.
		/// </summary>
		public bool? IsAdmin { get; set; }
		public string Logo { get; set; }
		public string Name { get; set; }
		public ConversationType Type { get; set; }
		/// <summary>
		/// These long indexes mark message positions in the conversation, taken from the server
		/// DTOs.
		/// </summary>
		public long LastSendMessageIndex { get; set; }
		public long LastDeliveredMessageIndex { get; set; }
		public long LastViewMessageIndex { get; set; }
		public long LastMessageIndex { get; set; }
		public long StartMessageIndex { get; set; }
		/// <summary>
		/// Named UnreadCount here, while the DTOs call it TotalUnread.
		/// </summary>
		public int UnreadCount { get; set; }
		public int MembersCount { get; set; }
		public bool IsLocal { get; set; }
		public bool Notification { get; set; }
		/// <summary>
		/// Owner type and owner id are both optional. ShortGroupView reads them back.
		/// </summary>
		public ConversationOwnerType? ConversationOwnerType { get; set; }
		public string ConversationOwnerId { get; set; }
		public int Index { get; set; }
		public long UpdateTime { get; set; }
		public string InterlocutorId { get; set; }
		public bool Active { get; set; }
	}
}
