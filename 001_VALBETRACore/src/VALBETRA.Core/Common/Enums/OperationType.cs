/*
 * Tells creation from editing; Create is zero, so it is the default.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum OperationType
    {
        Create,
        Edit
    }
}
