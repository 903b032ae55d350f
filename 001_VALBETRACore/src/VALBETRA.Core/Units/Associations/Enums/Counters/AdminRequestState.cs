/*
 * Admin request states: none, user owner or organisation owner.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    public enum AdminRequestState : int
    {
        None,
        RequestUserOwner,
        RequestOrganisationOwner
    }
}
