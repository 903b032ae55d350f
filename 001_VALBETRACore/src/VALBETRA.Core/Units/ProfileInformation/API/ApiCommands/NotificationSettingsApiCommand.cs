/*
 * Names the notification settings operations: getting the settings and setting DnD, global and
 * per-item settings.
 */
namespace VALBETRA.Core.Units.ProfileInformation.API.ApiCommands
{
    public enum NotificationSettingsApiCommand
    {
        GetNotificationSettings,

        SetDnDSettings,

        SetGlobalNotificationSettings,

        SetNotificationSettings
    }
}
