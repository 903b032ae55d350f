/*
 * Names the password operations: changing it, forgotten password, and its request.
 */
namespace VALBETRA.Core.Units.ProfileInformation.API.ApiCommands
{
    public enum PasswordApiCommand
    {
        ChangePassword,

        ForgotPassword,

        ForgotPasswordRequest
    }
}
