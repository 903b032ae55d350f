using System.Collections.Generic;
using VALBETRA.Core.Units.Users.Models.POCO;

namespace VALBETRA.Core.Units.Messenger.Models.ViewModelParameters
{
    /// <summary>
    /// The users chosen for a new group.
    /// </summary>
    public class CreateGroupViewModelParameter
    {
        public List<UserPOCO> SelectedUsers { get; set; }
    }
}
