/*
 * Modes for setting indications; DISABLED is zero, so it is the default.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum SetIndicationType
    {
        DISABLED,
        ADMIN_PRIORITY,
        SAME_PRIORITY,
        ADMIN
    }
}
