using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	/// <summary>
	/// Snapshot of the message being replied to, sent inside a message.
	/// </summary>
	public class ReplyToMessage
	{
		/// <summary>
		/// Used when Json.NET deserializes the object. Because of [JsonProperty], Json.NET can
		/// still set the internal setters.
		/// </summary>
		public ReplyToMessage()
		{
		}

		/// <summary>
		/// message must not be null, because Id is read without a null check.
		/// </summary>
		public ReplyToMessage(MessagePOCO message)
		{
			Id = message.Id;
			Index = message.MessageIndex;
			// Null when the message has no Payload.
			Payload = message.Payload?.RawPayload;
			// With no Contact, all sender fields stay null.
			SenderId = message.Contact?.Id;
			SenderAvatarLink = message.Contact?.AvatarLink;
			SenderFirstName = message.Contact?.FirstName;
			SenderLastName = message.Contact?.LastName;
			MessageType = message.MessageType;
			Status = message.Status;
			EditTime = message.EditTimeUnix;
			CreateTime = message.CreateTimeUnix;
		}

		/// <summary>
		/// Гуид сообщения
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public string Id { get; internal set; }

		/// <summary>
		/// The message index, read from "index".
		/// </summary>
		[JsonProperty(PropertyName = "index")]
		public long Index { get; internal set; }
		/// <summary>
		/// Тект сообщения
		/// </summary>
		[JsonProperty(PropertyName = "payload")]
		public string Payload { get; internal set; }
		/// <summary>
		/// Гуид отправителя
		/// </summary>
		[JsonProperty(PropertyName = "senderUserId")]
		public string SenderId { get; internal set; }
		/// <summary>
		/// Линк на аватарку отправителя
		/// </summary>
		[JsonProperty(PropertyName = "senderAvatarLink")]
		public string SenderAvatarLink { get; internal set; }
		/// <summary>
		/// Имя отправителя
		/// </summary>
		[JsonProperty(PropertyName = "senderFirstName")]
		public string SenderFirstName { get; internal set; }
		/// <summary>
		/// Фамилия отправителя
		/// </summary>
		[JsonProperty(PropertyName = "senderLastName")]
		public string SenderLastName { get; internal set; }
		/// <summary>
		/// Тип сообщения
		/// </summary>
		[JsonProperty(PropertyName = "type")]
		public ContentType MessageType { get; internal set; }
		/// <summary>
		/// Статус сообщения
		/// </summary>
		[JsonProperty(PropertyName = "status")]
		public MessageStatus? Status { get; internal set; }
		/// <summary>
		/// Если сообщение отредактировано, умолчание - null
		/// Если null, то сообщение не редактировалось
		/// </summary>
		[JsonProperty(PropertyName = "editTime")]
		public long? EditTime { get; internal set; }
		/// <summary>
		/// Время ATC, созданиия сообщения
		/// </summary>
		[JsonProperty(PropertyName = "createTime")]
		public long? CreateTime { get; internal set; }
	}
}
