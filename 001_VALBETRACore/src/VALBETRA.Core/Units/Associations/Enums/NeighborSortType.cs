/*
 * Neighbor list orders: by apartment, by last name or by first name.
 */
namespace VALBETRA.Core.Units.Associations.Enums
{
    public enum NeighborSortType
    {
        APARTMENT,
        LAST_NAME,
        FIRST_NAME
    }
}
