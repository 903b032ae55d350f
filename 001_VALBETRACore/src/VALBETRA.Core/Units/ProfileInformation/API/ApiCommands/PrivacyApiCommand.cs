/*
 * Names the single privacy command of the profile information API.
 */
namespace VALBETRA.Core.Units.ProfileInformation.API.ApiCommands
{
    public enum PrivacyApiCommand
    {
        Privacy
    }
}
