/*
 * Outcome of a selection; Error is zero, so an unset value reads Error.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum SelectionStatus
    {
        Error,
        Canceled,
        Successed
    }
}
