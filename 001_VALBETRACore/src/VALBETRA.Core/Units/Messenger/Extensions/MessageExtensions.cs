using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Factories;
using VALBETRA.Core.Units.Messenger.Models;

namespace VALBETRA.Core.Units.Messenger.Extensions
{
    public static class MessageExtensions
    {
        /// <summary>
        /// One date separator for each local day of the messages, timed at the start of that day so that it sorts before them.
        /// </summary>
        public static List<MessageEntity> GetDateMessages(this IEnumerable<MessageEntity> messages)
        {
            return messages
                .Where(x => x.MessageType != ContentType.DATE)
                .GroupBy(x => new { x.ConversationId, Day = DateTimeOffset.FromUnixTimeMilliseconds(x.ServerReceiveTime).ToLocalTime().Date })
                .Select(x =>
                {
                    var dayStart = new DateTimeOffset(x.Key.Day, TimeZoneInfo.Local.GetUtcOffset(x.Key.Day));
                    return MessagesFactory.CreateDateMessage(x.Key.Day.ToString("D"), x.Key.ConversationId, dayStart.ToUnixTimeMilliseconds());
                })
                .ToList();
        }

        /// <summary>
        /// MD5 (hex) of a page of messages as the device holds them (id, status, edit time), so that the server answers only a page that differs.
        /// </summary>
        public static string GetPageMd5String(this IEnumerable<MessageEntity> messages)
        {
            var page = string.Join(";", messages.Select(x => $"{x.Id}:{(int)x.Status}:{x.EditTime}"));
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(page))).ToLowerInvariant();
        }

        /// <summary>
        /// Reads a system message's payload (its type and data) into the text shown in the chat.
        /// </summary>
        public static SystemMessageData GetSystemMessageData(this string payload, bool isMine)
        {
            var message = payload.TryDeserializeString<ServiseMessageDTO>();

            if (string.IsNullOrEmpty(message?.Type))
            {
                return null;
            }

            var type = message.Type.ToUpperInvariant();

            return new SystemMessageData
            {
                SettingsChanged = type.Contains("SETTINGS"),
                Added = type.Contains("ADD"),
                FullMessageText = Translator.GetText((isMine ? "Messenger.System.Own." : "Messenger.System.") + message.Type)
            };
        }
    }
}
