namespace VALBETRA.Core.Units.Network.Enums
{
    public enum MessagingApiCommand
    {
        AddLike,

        DeleteMessage,

        EditMessage,

        GetMessageDetails,

        GetMessages,

        SendMessage,

        UpdateMessageStatus
    }
}
