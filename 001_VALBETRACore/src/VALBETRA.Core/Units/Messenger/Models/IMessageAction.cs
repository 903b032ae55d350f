/*
 * Read-only message view for actions: status, ownership and group flags, content type, an IPayload
 * and a full name, plus conversion into a reply.
 */
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.Payloads;

namespace VALBETRA.Core.Units.Messenger.Models
{
    public interface IMessageAction
    {
        string Id { get; }

        MessageStatus Status { get; }

        bool IsMine { get; }

        bool IsGroup { get; }

        ContentType MessageType { get; }

        IPayload Payload { get; }

        string FullName { get; }

        /// <summary>
        /// Produces the ReplyToMessage type that the send methods of IMessageControllerService
        /// accept as their optional reply argument.
        /// </summary>
        ReplyToMessage ToReplyMessage();
    }
}
