/*
 * Chooses between all conversations and groups only; All is 0, so a default value selects the full
 * list.
 */
namespace VALBETRA.Core.Units.Messenger.Enums
{
    public enum ConversationListType
    {
        All,
        Groups
    }
}
