/*
 * Lists three kinds of local notification; Notification is zero and the default.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum LocalNotificationType
    {
        Notification,
        Message,
        Apartment
    }
}
