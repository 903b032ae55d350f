/*
 * Represents one apartment on a bill payment screen. It turns a BillApartment into bindable
 * pay-type rows plus a selection state and an amount to pay. The initial selection depends on
 * whether the apartment can pay and whether its pay types add up to a positive total.
 * SelectCommand and ChangeCommand compute no totals themselves; they publish messenger messages
 * carrying this instance. UpdatePayTypeDetails applies the total-based selection again after the
 * pay types are replaced.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Utilities
{
    public class PayApartmentPOCO : MvxNotifyPropertyChanged
    {
        private List<SimplePayDetails> _simplePayDetails;
        private SelectType _selection;
        private double _amountToPay;
        private MvxCommand _selectCommand;
        private MvxCommand _changeCommand;

        public PayApartmentPOCO(BillApartment billApartment)
        {
            Apartment = billApartment;
            Name = billApartment.Name;
            // Pan is stored as display text: the translated label, a space, then the raw value.
            Pan = $"{Translator.GetText("TenantsList.Pan")} {billApartment.Pan}";
            Amount = billApartment.Amount;
            PayTypeDetails = billApartment.TypeDetails.Select(x => new PayTypeDetailPOCO(x)).ToList();
            SimplePayDetails = PayTypeDetails.GetSimplePayDetails();

            // An apartment that cannot pay always starts Unselected with nothing to pay, whatever
            // its amounts. A payable one starts Selected only when the pay-type total is positive.
            // For example, a total of 42.5 gives Selected and AmountToPay 42.5, while a total of 0
            // or below gives Unselected and 0.
            CanPay = billApartment.CanPayMultiple();
            if (!CanPay)
            {
                Selection = SelectType.Unselected;
                AmountToPay = 0;
            }
            else
            {
                double amount = PayTypeDetails.GetPayTypeDetailTotalAmount();
                if (amount > 0)
                {
                    Selection = SelectType.Selected;
                    AmountToPay = amount;
                }
                else
                {
                    Selection = SelectType.Unselected;
                    AmountToPay = 0;
                }
            }
        }

        public BillApartment Apartment { get; set; }

        public List<PayTypeDetailPOCO> PayTypeDetails { get; set; }

        public List<SimplePayDetails> SimplePayDetails
        {
            get => _simplePayDetails;
            set => SetProperty(ref _simplePayDetails, value);
        }

        public bool CanPay { get; set; }
        public string Name { get; set; }
        public string Pan { get; set; }
        public double Amount { get; set; }

        public SelectType Selection
        {
            get => _selection;
            set => SetProperty(ref _selection, value);
        }

        public double AmountToPay
        {
            get => _amountToPay;
            set => SetProperty(ref _amountToPay, value);
        }

        /// <summary>
        /// Ignored when CanPay is false. PartiallySelected is promoted to Selected rather than
        /// cleared, and only Selected goes back to Unselected. AmountToPay is left unchanged. The
        /// published message carries true as its second argument, whereas amount edits in the
        /// pay-row classes pass false.
        /// </summary>
        public IMvxCommand SelectCommand => _selectCommand ??= new MvxCommand(() =>
        {
            if (!CanPay)
            {
                return;
            }

            Selection = Selection switch
            {
                SelectType.Unselected => SelectType.Selected,
                SelectType.PartiallySelected => SelectType.Selected,
                SelectType.Selected => SelectType.Unselected,
                _ => SelectType.Unselected
            };
            
            // The messenger is resolved from the IoC container on every execution rather than held
            // in a field.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, true));
        });

        public IMvxCommand ChangeCommand => _changeCommand ??= new MvxCommand(() =>
        {
            if (!CanPay)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ChangeApartmentPaymentMessage(this));
        });

        /// <summary>
        /// Unlike the constructor, the selection here follows only the recomputed total and does
        /// not consult CanPay. PayTypeDetails raises no change notification, but SimplePayDetails
        /// does.
        /// </summary>
        public void UpdatePayTypeDetails(List<PayTypeDetailPOCO> payTypeDetails)
        {
            PayTypeDetails = payTypeDetails;
            SimplePayDetails = PayTypeDetails.GetSimplePayDetails();
            
            double amount = PayTypeDetails.GetPayTypeDetailTotalAmount();
            if (amount > 0)
            {
                Selection = SelectType.Selected;
                AmountToPay = amount;
            }
            else
            {
                Selection = SelectType.Unselected;
                AmountToPay = 0;
            }
        }
    }
}
