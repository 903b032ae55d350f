/*
 * Shows payment details passed in as the serialized navigation parameter.
 */
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class PaymentDetailsViewModel: BaseViewModel
    {
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // The property holds null until Prepare runs.
            PaymentDetails = parameter.Deserialize<PaymentDetails>();
        }

        public PaymentDetails PaymentDetails { get; set; }
    }
}
