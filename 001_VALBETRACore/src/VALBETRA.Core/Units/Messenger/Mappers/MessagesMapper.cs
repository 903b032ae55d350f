/*
 * Extension methods turn MessageDTO objects into storage entities. The DtoToEntity and
 * DtosToEntities pair builds MessageEntity records, and the DtoToUserEntity and DtosToUserEntities
 * pair pulls each message's sender out as a UserEntity. Every method calls
 * ConditionService.CheckIfNotNull on its input before reading it, and each list method projects
 * its input through the matching single-item method.
 */
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Users.Entities;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.Units.Messenger.Mappers
{
    public static class MessagesMapper
    {
        /// <summary>
        /// Flattens the message, together with the message it replies to, into a single
        /// MessageEntity row.
        /// </summary>
        public static MessageEntity DtoToEntity(this MessageDTO message)
        {
            ConditionService.CheckIfNotNull(message);

            // Each ReplyTo field is read through ?., so a message without ReplyToMessage gets null
            // in all eleven ReplyTo columns instead of throwing.
            return new MessageEntity()
            {
                Id = message.Id,
                CreateTime = message.CreateTime,
                EditTime = message.EditTime,
                Liked = message.Liked,
                LikesCount = message.LikesCount,
                MessageIndex = message.Index,
                MessageType = message.MessageType,
                Payload = message.Payload,
                SenderId = message.SenderId,
                ServerReceiveTime = message.ServerReceiveTime,
                ConversationId = message.ConversationId,
                Status = message.Status,
                ReplyToMessageId = message.ReplyToMessage?.Id,
                ReplyToIndex = message.ReplyToMessage?.Index,
                ReplyToPayload = message.ReplyToMessage?.Payload,
                ReplyToSenderAvatarLink = message.ReplyToMessage?.SenderAvatarLink,
                ReplyToSenderFirstName = message.ReplyToMessage?.SenderFirstName,
                ReplyToSenderLastName = message.ReplyToMessage?.SenderLastName,
                ReplyToSenderUserId = message.ReplyToMessage?.SenderId,
                ReplyToStatus = message.ReplyToMessage?.Status,
                ReplyToType = message.ReplyToMessage?.MessageType,
                ReplyToEditTime = message.ReplyToMessage?.EditTime,
                ReplyToCreateTime = message.ReplyToMessage?.CreateTime
            };
        }

        /// <summary>
        /// Produces one entity per input message, in input order; an empty sequence gives an empty
        /// list.
        /// </summary>
        public static List<MessageEntity> DtosToEntities(this IEnumerable<MessageDTO> messages)
        {
            ConditionService.CheckIfNotNull(messages);

            return messages.Select(x => x.DtoToEntity()).ToList();
        }

        /// <summary>
        /// Builds a user record from the Sender fields embedded in the message. The message's
        /// SenderId becomes the user's Id.
        /// </summary>
        public static UserEntity DtoToUserEntity(this MessageDTO message)
        {
            ConditionService.CheckIfNotNull(message);

            return new UserEntity()
            {
                Id = message.SenderId,
                AvatarLink = message.SenderAvatarLink,
                FirstName = message.SenderFirstName,
                LastName = message.SenderLastName,
                UpdateTime = message.SenderUpdateTime
            };
        }

        /// <summary>
        /// Yields one user per message with no de-duplication. Three messages from the same sender
        /// give three UserEntity objects with the same Id.
        /// </summary>
        public static List<UserEntity> DtosToUserEntities(this IEnumerable<MessageDTO> messages)
        {
            ConditionService.CheckIfNotNull(messages);

            return messages.Select(x => x.DtoToUserEntity()).ToList();
        }
    }
}
