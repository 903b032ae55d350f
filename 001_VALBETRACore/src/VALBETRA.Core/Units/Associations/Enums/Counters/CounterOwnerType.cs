/*
 * Whether a counter belongs to a user or an organization; USER is the default.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum CounterOwnerType
    {
        USER, ORGANIZATION
    }
}
