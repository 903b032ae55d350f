/*
 * Wraps one bill type line for display, collapsing it into a single row when it holds exactly one
 * flow item. Selecting a flow item publishes a BillFlowItemSelectedMessage carrying that item and
 * this line's utility type.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Utilities
{
    public class BillTypeDetailPOCO
    {
        public BillTypeDetailPOCO(BillTypeDetail billTypeDetail)
        {
            BillTypeDetail = billTypeDetail;
            Type = billTypeDetail.Type;

            // With exactly one item, that item's name, amount and id replace the bill type's, and
            // FlowItemDetails stays null. With zero items, several items or a null list, the bill
            // type's own name and amount are shown and the list is kept, while SingleFlowItemId
            // stays null.
            if (billTypeDetail.FlowItemDetails?.Count == 1)
            {
                var flowItem = billTypeDetail.FlowItemDetails.First();

                Name = flowItem.Name;
                Amount = flowItem.Amount;
                SingleFlowItemId = flowItem.Id;
            }
            else
            {
                Name = billTypeDetail.Name;
                Amount = billTypeDetail.Amount;
                FlowItemDetails = billTypeDetail.FlowItemDetails;
            }
        }

        public BillTypeDetail BillTypeDetail { get; set; }

        public string Name { get; set; }

        public double Amount { get; set; }

        public string SingleFlowItemId { get; set; }

        public UtilityType Type { get; set; }

        public List<BillFlowItemDetail> FlowItemDetails { get; set; }


        private MvxCommand<BillFlowItemDetail> _selectFlowItemDetailCommand;
        public IMvxCommand<BillFlowItemDetail> SelectFlowItemDetailCommand =>
            _selectFlowItemDetailCommand ?? (_selectFlowItemDetailCommand = new MvxCommand<BillFlowItemDetail>(
            billFlowItemDetail =>
            {
                // The command only publishes; whoever subscribes to the message reacts to the
                // selection.
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillFlowItemSelectedMessage(this, billFlowItemDetail, Type));
            }));
    }
}
