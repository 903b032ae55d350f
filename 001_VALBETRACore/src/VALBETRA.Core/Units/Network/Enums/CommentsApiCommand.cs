namespace VALBETRA.Core.Units.Network.Enums
{
    public enum CommentsApiCommand
    {
        Add,

        AddLikes,

        Delete,

        GetCommentedUsers,

        Sync
    }
}
