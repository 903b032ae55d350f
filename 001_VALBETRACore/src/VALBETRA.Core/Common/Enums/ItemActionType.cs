/*
 * Lists item actions; None is zero, so it is the default.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum ItemActionType
    {
        None,
        Edit,
        Delete,
        More
    }
}
