/*
 * Carries the same association id, building id, report period and payment direction as
 * DetailedReportParameter, plus one flow item's id, name and total amount as a double. It does not
 * inherit from that class, so a change to one is not reflected in the other.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
    public class DetailReportByFlowItemParameter
    {
        public string AssociationId { get; set; }
        public string BuildingId { get; set; }
        public FinancialReportPeriodPOCO FinancialReportPeriod { get; set; }
        public string FlowItemId { get; set; }
        public PaymentDirection PaymentDirection { get; set; }
        public string FlowItemName{ get; set; }
        public double FlowItemTotalAmount { get; set; }
    }
}
