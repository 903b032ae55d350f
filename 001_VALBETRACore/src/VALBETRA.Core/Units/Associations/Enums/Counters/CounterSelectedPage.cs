/*
 * Which counter page is open, indications or consumption; Indications is zero.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum CounterSelectedPage
    {
        Indications,
        Consumption
    }
}
