/*
 * Passes the groups to choose from together with the ID of the group currently selected.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Messenger.DbViews;

namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class SelectGroupViewModelParameter
    {
        public List<ShortGroupView> Groups { get; set; }
        public string SelectedGroupId { get; set; }
    }
}
