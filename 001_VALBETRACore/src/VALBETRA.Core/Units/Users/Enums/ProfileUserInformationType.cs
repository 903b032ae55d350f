/*
 * Kinds of user profile information, declared without a JSON converter attribute.
 */
namespace VALBETRA.Core.Units.Users.Enums
{
    public enum ProfileUserInformationType
    {
        Neighbour,
        Position
    }
}
