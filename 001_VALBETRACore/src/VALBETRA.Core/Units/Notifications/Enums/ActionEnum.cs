/*
 * Notification actions, with InviteToApartment as 0 and AddToApartment as 1.
 */
namespace VALBETRA.Core.Units.Notifications.Enums
{
    public enum ActionEnum
    {
        InviteToApartment,
        AddToApartment
    }
}
