/*
 * Who supplied a counter indication; NO_INDICATION is zero, so it is the default value.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum CounterIndicationAuthorType
    {
        NO_INDICATION,
        SYSTEM,
        MANAGER,
        API,
        USER
    }
}
