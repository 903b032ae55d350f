namespace VALBETRA.Core.Units.Network.Enums
{
    public enum GroupMembersApiCommand
    {
        AddConversationMembers,

        DeleteConversationMembers,

        GetUserLto,

        SearchGroupMembers
    }
}
