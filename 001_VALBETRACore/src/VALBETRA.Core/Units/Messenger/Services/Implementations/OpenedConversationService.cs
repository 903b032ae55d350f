/*
 * Holds one conversation ID as a settable value, with no logic of its own.
 */
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class OpenedConversationService : IOpenedConversationService
    {
        public string ConversationId { get; set; }
    }
}
