namespace VALBETRA.Core.Units.Network.Enums
{
    public enum GroupSettingsApiCommand
    {
        ChangeConversationNotificationSettings,

        UpdateConversationSettings
    }
}
