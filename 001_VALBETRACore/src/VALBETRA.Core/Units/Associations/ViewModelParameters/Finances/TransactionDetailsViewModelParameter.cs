/*
 * Pairs a TransactionDetails object with a transaction type and a payment direction, as plain
 * settable properties.
 */
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Models.Finances;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
   public class TransactionDetailsViewModelParameter
    {
        public TransactionType TransactionType { get; set; }
        public PaymentDirection PaymentDirection { get; set; }
        public TransactionDetails TransactionDetails { get; set; }
    }
}
