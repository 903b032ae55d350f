/*
 * Chooses whether consumption is shown as a list or a chart.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum ConsumptionViewType
    {
        List,
        Chart
    }
}
