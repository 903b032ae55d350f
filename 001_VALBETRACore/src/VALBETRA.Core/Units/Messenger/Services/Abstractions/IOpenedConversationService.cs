/*
 * Holds one settable conversation id that any holder of the service can read or replace.
 */
namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IOpenedConversationService
    {
        string ConversationId { get; set; }
    }
}
