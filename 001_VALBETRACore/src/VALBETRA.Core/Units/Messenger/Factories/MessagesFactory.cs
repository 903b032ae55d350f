/*
 * Builds new MessageEntity records, each with a fresh GUID string id. The text, photo, file and
 * local builders read the current UTC time from DateConvertor once and store it as both CreateTime
 * and ServerReceiveTime. Those builders also start the message in status FORMED. The text, photo
 * and file builders copy an optional reply target into the flat ReplyTo fields. Photo and file
 * payloads are stored as Json.NET text of their DTOs. Date markers instead take a caller-given
 * time and start as DELIVERED.
 */
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using Newtonsoft.Json;
using System;

namespace VALBETRA.Core.Units.Messenger.Factories
{
    public static class MessagesFactory
    {
        /// <summary>
        /// Each reply field is read through the null-conditional operator, so with no reply target
        /// every ReplyTo field stays null. Because of this, the index and time fields on the entity
        /// must be nullable types.
        /// </summary>
        public static MessageEntity CreateTextMessage(string messageText, string conversationId,
            string senderId, ReplyToMessage replyToMessage = null)
        {
            // The time is read once and reused, so CreateTime and ServerReceiveTime are equal on a
            // freshly formed message.
            long unixTimestamp = DateConvertor.GetCurrentTimeInUtc;
            return new MessageEntity
            {
                Id = Guid.NewGuid().ToString(),
                ConversationId = conversationId,
                Payload = messageText,
                SenderId = senderId,
                MessageType = ContentType.TEXT,
                Status = MessageStatus.FORMED,
                CreateTime = unixTimestamp,
                ServerReceiveTime = unixTimestamp,
                MessageIndex = -1,
                ReplyToMessageId = replyToMessage?.Id,
                ReplyToIndex = replyToMessage?.Index,
                ReplyToPayload = replyToMessage?.Payload,
                ReplyToSenderAvatarLink = replyToMessage?.SenderAvatarLink,
                ReplyToSenderFirstName = replyToMessage?.SenderFirstName,
                ReplyToSenderLastName = replyToMessage?.SenderLastName,
                ReplyToSenderUserId = replyToMessage?.SenderId,
                ReplyToStatus = replyToMessage?.Status,
                ReplyToType = replyToMessage?.MessageType,
                ReplyToEditTime = replyToMessage?.EditTime,
                ReplyToCreateTime = replyToMessage?.CreateTime
            };
        }

        /// <summary>
        /// The payload is the photo DTO serialized with default Json.NET settings. Unlike the text
        /// builder, MessageIndex is not set here, so it keeps the entity's default value.
        /// </summary>
        public static MessageEntity CreatePhotoMessage(PhotoPayloadDTO photoPayload, string conversationId,
            string senderId, ReplyToMessage replyToMessage = null)
        {
            long unixTimestamp = DateConvertor.GetCurrentTimeInUtc;
            return new MessageEntity
            {
                Id = Guid.NewGuid().ToString(),
                ConversationId = conversationId,
                SenderId = senderId,
                Payload = JsonConvert.SerializeObject(photoPayload),
                MessageType = ContentType.PHOTO,
                Status = MessageStatus.FORMED,
                CreateTime = unixTimestamp,
                ServerReceiveTime = unixTimestamp,
                ReplyToMessageId = replyToMessage?.Id,
                ReplyToIndex = replyToMessage?.Index,
                ReplyToPayload = replyToMessage?.Payload,
                ReplyToSenderAvatarLink = replyToMessage?.SenderAvatarLink,
                ReplyToSenderFirstName = replyToMessage?.SenderFirstName,
                ReplyToSenderLastName = replyToMessage?.SenderLastName,
                ReplyToSenderUserId = replyToMessage?.SenderId,
                ReplyToStatus = replyToMessage?.Status,
                ReplyToType = replyToMessage?.MessageType,
                ReplyToEditTime = replyToMessage?.EditTime,
                ReplyToCreateTime = replyToMessage?.CreateTime
            };
        }

        /// <summary>
        /// This builder has the same shape as the photo one. The FILE type and the serialized file
        /// DTO go into the payload, and MessageIndex is left at its default.
        /// </summary>
        public static MessageEntity CreateFileMessage(FilePayloadDTO filePayload, string conversationId,
            string senderId, ReplyToMessage replyToMessage = null)
        {
            long unixTimestamp = DateConvertor.GetCurrentTimeInUtc;
            return new MessageEntity
            {
                Id = Guid.NewGuid().ToString(),
                ConversationId = conversationId,
                SenderId = senderId,
                Payload = JsonConvert.SerializeObject(filePayload),
                MessageType = ContentType.FILE,
                Status = MessageStatus.FORMED,
                CreateTime = unixTimestamp,
                ServerReceiveTime = unixTimestamp,
                ReplyToMessageId = replyToMessage?.Id,
                ReplyToIndex = replyToMessage?.Index,
                ReplyToPayload = replyToMessage?.Payload,
                ReplyToSenderAvatarLink = replyToMessage?.SenderAvatarLink,
                ReplyToSenderFirstName = replyToMessage?.SenderFirstName,
                ReplyToSenderLastName = replyToMessage?.SenderLastName,
                ReplyToSenderUserId = replyToMessage?.SenderId,
                ReplyToStatus = replyToMessage?.Status,
                ReplyToType = replyToMessage?.MessageType,
                ReplyToEditTime = replyToMessage?.EditTime,
                ReplyToCreateTime = replyToMessage?.CreateTime
            };
        }

        /// <summary>
        /// Builds a date marker with no sender and no reply data. The caller's createTime fills
        /// both time fields, so the marker carries that time rather than the current clock.
        /// </summary>
        public static MessageEntity CreateDateMessage(string dateText, string conversationId, long createTime)
        {
            return new MessageEntity
            {
                Id = Guid.NewGuid().ToString(),
                ConversationId = conversationId,
                Payload = dateText,
                MessageType = ContentType.DATE,
                Status = MessageStatus.DELIVERED,
                CreateTime = createTime,
                ServerReceiveTime = createTime,
                MessageIndex = -1
            };
        }

        /// <summary>
        /// Builds a message from local data without any reply fields. For PHOTO, data and the
        /// optional description are wrapped in a photo DTO. For FILE, data is treated as a file
        /// system path and its size is read from disk.
        /// </summary>
        public static MessageEntity CreateLocalMessage(string data,
            string conversationId, ContentType contentType, string senderId, string description = null)
        {
            long unixTimestamp = DateConvertor.GetCurrentTimeInUtc;
            string payload;
            switch (contentType)
            {
                case ContentType.PHOTO:
                    payload = JsonConvert.SerializeObject(new PhotoPayloadDTO(data, description));
                    break;
                case ContentType.FILE:
                    // FileInfo.Length throws FileNotFoundException when the path does not exist,
                    // so the file must already be present when the message is built.
                    var info = new System.IO.FileInfo(data);
                    payload = JsonConvert.SerializeObject(new FilePayloadDTO(data, info.Length, description));
                    break;
                default:
                    // TEXT, DATE, SYSTEM and any other type keep data unchanged as the payload.
                    payload = data;
                    break;
            }

            return new MessageEntity
            {
                Id = Guid.NewGuid().ToString(),
                ConversationId = conversationId,
                Payload = payload,
                SenderId = senderId,
                MessageType = contentType,
                Status = MessageStatus.FORMED,
                CreateTime = unixTimestamp,
                ServerReceiveTime = unixTimestamp,
                MessageIndex = -1
            };
        }
    }
}
