/*
 * Messenger message whose RefreshList flag lets one message type signal recalculation either with
 * or without a list refresh.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Utilities
{
    public class BillRecalculateMessage : MvxMessage
    {
        public bool RefreshList { get; }

        public BillRecalculateMessage(object sender, bool refreshList) : base(sender) {
            RefreshList = refreshList;
        }
    }
}
