/*
 * Explicit DELETED = 0 and ACTIVE = 1, so an uninitialized Status reads DELETED.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum Status
    {
        DELETED = 0, ACTIVE = 1
    }
}
