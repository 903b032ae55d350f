namespace VALBETRA.Core.Units.Network.Enums
{
    public enum ConversationApiCommand
    {
        ClearConversation,

        CreateConversation,

        DeleteConversation,

        GetConversation,

        GetConversationsDifference,

        SyncConversations,

        SyncConversationsWithMessages
    }
}
