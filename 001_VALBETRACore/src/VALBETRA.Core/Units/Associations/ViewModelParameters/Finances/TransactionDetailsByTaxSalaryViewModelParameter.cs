/*
 * Same shape as TransactionDetailsViewModelParameter, with a transaction type and a payment
 * direction, but it carries a TransactionDetailsByTaxSalary object instead of TransactionDetails.
 */
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Models.Finances;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
    public class TransactionDetailsByTaxSalaryViewModelParameter
    {
        public TransactionType TransactionType { get; set; }
        public PaymentDirection PaymentDirection { get; set; }
        public TransactionDetailsByTaxSalary TransactionDetails { get; set; }
    }
}
