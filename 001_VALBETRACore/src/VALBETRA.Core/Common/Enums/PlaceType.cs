/*
 * Lists place levels; ASSOCIATION is zero, so an unset value reads ASSOCIATION.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum PlaceType
    {
        ASSOCIATION,
        BUILDING,
        APARTMENT,
        INTERNAL
    }
}
