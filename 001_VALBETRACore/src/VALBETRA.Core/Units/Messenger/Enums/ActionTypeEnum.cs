/*
 * Lists the actions held in IMenuActions.ActionsForComment, numbered by declaration order from
 * Delete as 0 to Reply as 5.
 */
namespace VALBETRA.Core.Units.Messenger.Enums
{
    public enum ActionTypeEnum
    {
        Delete,
        Data,
        Copy,
        CommentedUsers,
        Edit,
        Reply
    }
}
