/*
 * Read-only shape of a message: ids of the message, conversation and sender, a ContentType, a
 * string payload, a MessageStatus and a long creation time.
 */
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models
{
    public interface IMessage
    {
        string Id { get; }

        string ConversationId { get; }

        string SenderId { get; }

        ContentType MessageType { get; }

        /// <summary>
        /// The payload is a raw string here, whereas IMessageAction exposes it as an IPayload
        /// object.
        /// </summary>
        string Payload { get; }

        MessageStatus Status { get; }

        long CreateTime { get; }
    }
}
