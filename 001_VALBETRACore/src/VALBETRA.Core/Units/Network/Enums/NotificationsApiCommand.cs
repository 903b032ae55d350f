namespace VALBETRA.Core.Units.Network.Enums
{
    public enum NotificationsApiCommand
    {
        GetNotifications,

        GetUserApartmentsApprovalDetails,

        GetVersion,

        GetVersionHistory,

        Notification,

        ReadAllNotifications
    }
}
