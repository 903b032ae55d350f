using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Units.Messenger.Models.ViewModelParameters
{
    /// <summary>
    /// Selects users for a new chat or group, or adds members to an existing group.
    /// </summary>
    public class AddGroupMembersParameter
    {
        public OperationType OperationType { get; set; }

        public string ConversationId { get; set; }

        /// <summary>
        /// Members already in the group.
        /// </summary>
        public List<string> UserIds { get; set; }
    }
}
