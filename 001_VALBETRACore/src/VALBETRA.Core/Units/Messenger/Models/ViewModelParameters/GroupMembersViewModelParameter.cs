using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models.ViewModelParameters
{
    public class GroupMembersViewModelParameter
    {
        public string ConversationId { get; set; }

        public bool IsAdmin { get; set; }

        public string ConversationOwnerId { get; set; }

        public ConversationOwnerType? ConversationOwnerType { get; set; }

        public ConversationType ConversationType { get; set; }
    }
}
