/*
 * Status holder that offers both a settable Status property and an UpdateStatus method, each using
 * MessageStatus.
 */
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public interface IStatusPayload
    {
        MessageStatus Status { get; set; }

        void UpdateStatus(MessageStatus status);
    }
}
