/*
 * Lets the user pay one utility item for one apartment. Prepare takes the item from the navigation
 * parameter and pre-fills the amount with the debt, if there is one. The Amount setter normalises
 * what the user types. Pay parses that text, builds a one-apartment Bill and sends it to the
 * payment service. If the service returns a payment link, the app opens the web payment screen
 * with it, after an extra confirmation for demo associations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class PayItemViewModel : BaseViewModel
    {
        /// <summary>
        /// These four fields are filled only in Prepare, so Pay depends on Prepare having run
        /// first.
        /// </summary>
        private string _associationId;
        private string _apartmentId;
        private string _flowItemId;
        private UtilityType _utilityType;

        private readonly IPaymentApiService _paymentService;
        private readonly IUserAddressService _userAddressService;
        
        public PayItemViewModel(IPaymentApiService paymentApiService, IUserAddressService userAddressService)
        {
            _paymentService = paymentApiService;
            _userAddressService = userAddressService;

            // PayCommand runs Pay through the wrapper service's busy variant, not by calling it
            // directly.
            PayCommand = ServerCommandWrapperService.GetWithBusyCommand(Pay);
        }

        public string PaymentTitle { get; set; }
        public string CurrentDebtString { get => _currentDebtString; set => SetProperty(ref _currentDebtString, value); }
        public string Amount {
            get => _amount; 
            set
            {
                //Tick to fix a weird issue with the keyboard input where the keyboard would input
                //or allow input of a '0' into our string initially.
                if (value != null && (!value.Contains(',') && !value.Contains('.')))
                {
                    // Leading zeros are stripped only from whole numbers: "007" becomes "7" and
                    // "0" becomes "", while "0.5" and "0,5" keep their zero.
                    value = value?.TrimStart('0');
                }

                // Null or empty input, including "0" after trimming, is stored as "0", so Amount
                // never stays empty once it has been set.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "0";
                    _amount = value;
                    RaisePropertyChanged(() => Amount);
                }
                else
                {
                    // A comma decimal separator becomes a dot ("1,5" becomes "1.5") so that Pay's
                    // invariant-culture parse reads it as 1.5.
                    value = value.Replace(',', '.');
                    _amount = value;
                    RaisePropertyChanged(() => Amount);
                }
            }
        }

        private string _currentDebtString;
        private string _amount;

        public ICommand PayCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var receivedParameter = parameter.Deserialize<PayViewModelParameter>();
            _associationId = receivedParameter.AssociationId;
            _apartmentId = receivedParameter.ApartmentId;
            _flowItemId = receivedParameter.FlowItemId;
            _utilityType = receivedParameter.UtilityType;

            // A non-negative parameter amount means no debt, and the empty string becomes "0"
            // through the setter. A negative amount such as -120.5 pre-fills the positive value
            // 120.5, formatted with a dot.
            Amount = receivedParameter.Amount >= 0 ? string.Empty : NumberToFormattedStringConverter.DoubleToDecimalStringDot(Math.Abs(receivedParameter.Amount));
            // The debt text uses the same absolute value but the comma formatter, and it stays
            // empty when there is no debt.
            CurrentDebtString = receivedParameter.Amount >= 0 ? string.Empty : string.Format(GetText("CurrentDebtString"), NumberToFormattedStringConverter.DoubleToDecimalStringComma(Math.Abs(receivedParameter.Amount)));
            SetTitle(receivedParameter.Name);
        }

        private void SetTitle(string name)
        {
            PaymentTitle = string.Format(GetText("Utilities.Pay.Template"), name);
        }

        private async Task Pay()
        {
            if (string.IsNullOrWhiteSpace(Amount)) { return; }

            // Spaces are removed and any number style is accepted under the invariant culture, so
            // "1 200.50" parses as 1200.5.
            var isConvertible = double.TryParse(Amount.Replace(" ", ""), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var amount);
            // Unparsable text and anything below 0.01 are rejected, including the "0" that the
            // setter stores for empty input.
            if (!isConvertible || amount < 0.01)
            {
                await AsyncAlertFromResources("InvalidCustomDebtString");
                return;
            }
            
            var bill = new Bill
            {
                Apartments = new List<BillApartment>
                {
                    new BillApartment
                    {
                        Id = _apartmentId,
                        TypeDetails = new List<BillTypeDetail>  //a single bill type and amount
                        {
                            new BillTypeDetail
                            {
                                // The same parsed amount goes on the type detail and, when a flow
                                // item id exists, on its single flow item detail. Without a flow
                                // item id, FlowItemDetails is null.
                                Amount = amount,
                                Type = _utilityType,
                                FlowItemDetails = _flowItemId.IsNullOrEmpty() ? null : new List<BillFlowItemDetail>()
                                {
                                    new BillFlowItemDetail{Id = _flowItemId, Amount = amount}
                                }
                            }
                        }
                    }
                }
            };
            
            var performPaymentResult = await _paymentService.PerformPayment(_associationId, bill);

            // On failure, the service's error key is shown as a resource alert and nothing else
            // happens.
            if (!performPaymentResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(performPaymentResult.ErrorKey);
                return;
            }

            var liqPayAcquire = performPaymentResult.Result;

            // A successful call without a payment link ends silently.
            if (liqPayAcquire == null) { return; }

            // Demo associations ask the user to confirm before the payment page opens, and
            // cancelling stops here.
            if (_userAddressService.GetAssociation(_associationId).Demo)
            {
                if (!await UserInteractionService.ConfirmAsync(GetText("Utilities.Payment.Demo.Alert"), "",
                    GetText("PayString"), GetText("CancelString"))) { return; }
            }

            // This shared static flag is set to false here and to true by the multi-apartment
            // screen. It must be set before navigating so the redirect handling knows which flow
            // started the payment.
            LiqPayRedirectHelper.PayFromMultipleApartments = false;
            await NavigationService.Navigate<LiqPayWebViewModel, ViewModelParameter>(new ViewModelParameter(liqPayAcquire.Link));
        }
    }
}
