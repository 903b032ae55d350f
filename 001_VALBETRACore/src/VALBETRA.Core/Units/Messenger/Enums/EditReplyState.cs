/*
 * Three-state mode where None is 0, so an unset or default value means neither Edit nor Reply.
 */
namespace VALBETRA.Core.Units.Messenger.Enums
{
    public enum EditReplyState
    {
        None,
        Edit,
        Reply
    }
}
