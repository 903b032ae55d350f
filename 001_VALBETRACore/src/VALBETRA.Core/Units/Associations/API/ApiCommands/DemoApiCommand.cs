/*
 * Names the three demo requests, matching IDemoApiService methods: join, leave and hide.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum DemoApiCommand
    {
        HideDemo,

        JoinDemo,

        LeaveDemo
    }
}
