using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models.ViewModelParameters
{
    public class GroupSettingsParameter
    {
        public string ConversationId { get; set; }

        public string ConversationOwnerId { get; set; }

        public ConversationOwnerType? ConversationOwnerType { get; set; }
    }
}
