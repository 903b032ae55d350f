/*
 * Displays the details of one transaction, together with its type and payment direction, all taken
 * from the navigation parameter in Prepare.
 */
using MvvmCross.Navigation;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Helpers;
using MvvmCross.ViewModels;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.Units.Associations.Models.Finances;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    public class TransactionDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// The details, type and direction are copied from one deserialized
        /// TransactionDetailsViewModelParameter, and nothing else in this class changes them.
        /// </summary>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var p = parameter.Deserialize<TransactionDetailsViewModelParameter>();
            TransactionDetails = p.TransactionDetails;
            TransactionType = p.TransactionType;
            PaymentDirection = p.PaymentDirection;
        }

        public TransactionDetails TransactionDetails { get; set; }

        public TransactionType TransactionType { get; set; }

        public PaymentDirection PaymentDirection { get; set; }
    }
}
