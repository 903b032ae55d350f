/*
 * Names the single profile command of the profile information API.
 */
namespace VALBETRA.Core.Units.ProfileInformation.API.ApiCommands
{
    public enum ProfileApiCommand
    {
        Profile
    }
}
