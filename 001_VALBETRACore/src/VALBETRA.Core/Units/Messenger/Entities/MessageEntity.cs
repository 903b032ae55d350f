/*
 * Local database row for a message, including a flattened copy of the message it replies to.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VALBETRA.Core.Units.Database.Entities;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;

namespace VALBETRA.Core.Units.Messenger.Entities
{
	/// <summary>
	/// Stored in the "Messages" table. Implements IMessage and typed equality.
	/// </summary>
	[Table("Messages")]
	public class MessageEntity : Entity, IMessage, IEquatable<MessageEntity>
	{
		public string Id { get; set; }
		public string ConversationId { get; set; }
		public string SenderId { get; set; }
		public ContentType MessageType { get; set; }
		public string Payload { get; set; }
		public MessageStatus Status { get; set; }
		public long CreateTime { get; set; }
		/// <summary>
		/// ServerReceiveTime orders messages and decides equality, both here and in the comparers.
		/// </summary>
		public long ServerReceiveTime { get; set; }
		public long MessageIndex { get; set; }
		/// <summary>
		/// EditTime, Liked and LikesCount stay null until the server reports a value.
		/// </summary>
		public long? EditTime { get; set; }
		public bool? Liked { get; set; }
		public int? LikesCount { get; set; }
		/// <summary>
		/// The ReplyTo fields mirror the members of ReplyToMessage, so a reply can be shown without
		/// loading the original message.
		/// </summary>
		public string ReplyToMessageId { get; set; }
		public long? ReplyToIndex { get; set; }
		public string ReplyToPayload { get; set; }
		public string ReplyToSenderAvatarLink { get; set; }
		public string ReplyToSenderFirstName { get; set; }
		public string ReplyToSenderLastName { get; set; }
		public string ReplyToSenderUserId { get; set; }
		public MessageStatus? ReplyToStatus { get; set; }
		public ContentType? ReplyToType { get; set; }
		public long? ReplyToEditTime { get; set; }
		public long? ReplyToCreateTime { get; set; }

		/// <summary>
		/// Equality ignores Id and content: two messages with the same ServerReceiveTime are equal,
		/// the same rule MessageEqualityComparer uses.
		/// </summary>
		public bool Equals(MessageEntity other)
		{
			return other != null && ServerReceiveTime == other.ServerReceiveTime;
		}
	}
}
