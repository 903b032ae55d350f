/*
 * Shows every apartment of a bill with its amount, keeps a total of the selected apartments and
 * pays them all in one request. Prepare builds one PayApartmentPOCO per bill apartment. A
 * ChangeApartmentPaymentMessage opens the confirm screen for one apartment, and its returned
 * details replace that apartment's own details. Paying first passes PayPreCheck, then sends one
 * Bill, then opens the payment link the same way as the single-item screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Associations.DTO.Utilities;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class PayMultipleApartmentsViewModel : BaseListViewModel
    {
        public override string Title => GetText("Utilities.PaymentConfirmationTitle");

        private readonly IPaymentApiService _paymentApiService;
        private readonly IUserAddressService _userAddressService;
        private string _associationId;
        private double _totalAmount;
        private bool _refreshList;

        public PayMultipleApartmentsViewModel(IPaymentApiService paymentApiService, IUserAddressService userAddressService)
        {
            _paymentApiService = paymentApiService;
            _userAddressService = userAddressService;

            // PayPreCheck is passed as the second argument, and PayMultiple relies on it having
            // rejected empty selections and small totals.
            PayMultipleCommand = ServerCommandWrapperService.GetWithBusyCommand(PayMultiple, PayPreCheck);

            Subscriptions.Add(Messenger.Subscribe<BillRecalculateMessage>(msg =>
            {
                RecalculateTotalAmount(msg.RefreshList);
            }));

            Subscriptions.Add(Messenger.Subscribe<ChangeApartmentPaymentMessage>(async msg =>
            {
                await ChangeApartmentPayment(msg.Apartment);
            }));
        }
        
        public ICommand PayMultipleCommand { get; }      
        public List<PayApartmentPOCO> ManagedItemsSource => ItemsSource as List<PayApartmentPOCO>;
        public double TotalAmount { get => _totalAmount; set => SetProperty(ref _totalAmount, value); }
        public bool RefreshList
        {
            get => _refreshList;
            set
            {
                _refreshList = value;
                RaisePropertyChanged(() => RefreshList);
            }
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var receivedParameter = parameter.Deserialize<UtilitiesApartmentsViewModelParameter>();
            _associationId = receivedParameter.AssociationId;
            SetBill(receivedParameter.Bill);
        }

        private void RecalculateTotalAmount(bool refreshList)
        {
            if (refreshList)
            {
                RefreshList = true;
            }

            // Only selected apartments count: selected amounts of 100 and 50 plus an unselected 30
            // give 150. A null list gives 0.
            TotalAmount = ManagedItemsSource?.Where(x => x.Selection == SelectType.Selected).Sum(x => x.AmountToPay) ?? 0;
        }

        private void SetBill(Bill bill)
        {
            ItemsSource = bill.Apartments.Select(x => new PayApartmentPOCO(x)).ToList();
            RecalculateTotalAmount(false);
        }

        private async Task ChangeApartmentPayment(PayApartmentPOCO apartment)
        {
            // The confirm screen's result is awaited, and it is null when that screen closes
            // without Save.
            var result = await NavigationService.Navigate<PayMultipleApartmentsConfirmViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(apartment.PayTypeDetails));
            var payTypeDetails = result?.Deserialize<List<PayTypeDetailPOCO>>();

            if (payTypeDetails == null) { return; }

            // The apartment's details are updated before the total is recalculated, so the new
            // total reflects the edited selection.
            apartment.UpdatePayTypeDetails(payTypeDetails);
            RecalculateTotalAmount(true);
        }

        private async Task PayMultiple()
        {
            // Only selected apartments with a positive amount are sent. Within each one, details
            // whose GetPayItem returns null are dropped.
            var bill = new Bill
            {
                Apartments = ManagedItemsSource.Where(x => x.Selection == SelectType.Selected && x.AmountToPay > 0).Select(x => new BillApartment
                {
                    Id = x.Apartment.Id,
                    TypeDetails = x.PayTypeDetails.Select(payTypeDetail => payTypeDetail.GetPayItem()).Where(billTypeDetail => billTypeDetail != null).ToList()
                }).ToList()
            };

            var performPaymentResult = await _paymentApiService.PerformPayment(_associationId, bill);

            if (!performPaymentResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(performPaymentResult.ErrorKey);
                return;
            }

            var liqPayAcquire = performPaymentResult.Result;

            // A successful call without a link ends silently, as in the single-item flow.
            if (liqPayAcquire == null) { return; }

            if (_userAddressService.GetAssociation(_associationId).Demo)
            {
                if (!await UserInteractionService.ConfirmAsync(GetText("Utilities.Payment.Demo.Alert"), "",
                    GetText("PayString"), GetText("CancelString"))) { return; }
            }

            // This tells the shared redirect helper that the payment came from the multi-apartment
            // screen.
            LiqPayRedirectHelper.PayFromMultipleApartments = true;
            await NavigationService.Navigate<LiqPayWebViewModel, ViewModelParameter>(new ViewModelParameter(liqPayAcquire.Link));
        }

        private async Task<bool> PayPreCheck()
        {
            // The alert is shown when the list is missing or when no apartment is selected.
            if (ItemsSource == null || ManagedItemsSource.All(x => x.Selection == SelectType.Unselected))
            {
                await AsyncAlertFromResources("Payment.ApartmentsNotSelected");
                return false;
            }
            // The total must be at least 1 here, so a total of 0.5 is refused even though each
            // apartment amount is positive.
            if (TotalAmount < 1)
            {
                await AsyncAlertFromResources("Payment.TotalAmountError");
                return false;
            }

            return true;
        }
    }
}
