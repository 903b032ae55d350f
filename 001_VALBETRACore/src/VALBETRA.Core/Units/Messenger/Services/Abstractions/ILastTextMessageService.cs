/*
 * Synchronous store of last message text per conversation; the getter returns TryResult<string>
 * and the setter adds or replaces the text by conversation id.
 */
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface ILastTextMessageService
    {
        TryResult<string> TryGetLastTextMessage(string conversationId);

        void AddOrUpdateLastMessageText(string conversationId, string lastMessageText);
    }
}
