/*
 * Names the two neighbour requests; the interface's section call is GetBuildingSections.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum NeighboursApiCommand
    {
        GetBuildingSectionInfo,

        SearchNeighbours
    }
}
