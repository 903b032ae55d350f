namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// What a system message of a group says.
    /// </summary>
    public class SystemMessageData
    {
        public bool SettingsChanged { get; set; }

        public bool Added { get; set; }

        public string FullMessageText { get; set; }
    }
}
