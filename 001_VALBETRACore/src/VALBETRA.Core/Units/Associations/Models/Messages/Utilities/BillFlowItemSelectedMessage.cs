/*
 * Messenger message carrying a bill type detail, a bill flow item detail and a UtilityType in
 * get-only properties. The constructor takes no separate sender: it passes the BillTypeDetailPOCO
 * itself to MvxMessage, so subscribers see the same object as Sender and as BillTypeDetail.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Utilities
{
    public class BillFlowItemSelectedMessage : MvxMessage
    {
        public BillTypeDetailPOCO BillTypeDetail { get; }
        public BillFlowItemDetail BillFlowItemDetail { get; }
        public UtilityType UtilityType { get; }

        public BillFlowItemSelectedMessage(BillTypeDetailPOCO billTypeDetail, BillFlowItemDetail billFlowItemDetail, UtilityType utilityType) : base(billTypeDetail)
        {
            BillTypeDetail = billTypeDetail;
            BillFlowItemDetail = billFlowItemDetail;
            UtilityType = utilityType;
        }
    }
}
