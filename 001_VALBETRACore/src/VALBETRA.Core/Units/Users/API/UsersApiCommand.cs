/*
 * Names the users API commands: loading a list of users and a profile.
 */
namespace VALBETRA.Core.Units.Users.API
{
    public enum UsersApiCommand
    {
        GetUsers,

        Profile
    }
}
