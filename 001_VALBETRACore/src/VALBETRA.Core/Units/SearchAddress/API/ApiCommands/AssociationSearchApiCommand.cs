/*
 * Names the association search API commands: two kinds of search and one info request.
 */
namespace VALBETRA.Core.Units.SearchAddress.API.ApiCommands
{
    public enum AssociationSearchApiCommand
    {
        StrictSearch,

        UnstrictSearch,

        AssociationInfo
    }
}
