/*
 * Lists the apartments of one association's bill, with the bill total, a pending-payments message
 * and whether several apartments can be paid at once. Prepare fills everything from the bill
 * passed in the navigation parameter. LoadData later replaces it by fetching the association's
 * bills again: on every resume after the first, on a non-background state message and on sync.
 * Notification hub events for apartment-level and association-level paper receipt changes are
 * applied to the apartments of the held bill, and both handlers are detached in OnDestroy.
 * Selecting an apartment, paying several and opening the receipt details each navigate onward with
 * the association id and the chosen apartment or the whole bill.
 */
using System.Windows.Input;
using System.Threading.Tasks;
using System.Linq;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Units.Associations.API;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class UtilitiesApartmentsViewModel : BaseListViewModel
    {
        private readonly IPaymentApiService _paymentApiService;

        private string _associationId;
        private bool _initialized;

        private Bill _bill;

        private double _totalAmount;
        private string _message;
        private bool _canPayMultiple;

        public override string Title => GetText("UtilitiesOnlineString");

        public UtilitiesApartmentsViewModel(IPaymentApiService paymentApiService)
        {
            _paymentApiService = paymentApiService;

            NotificationHubService.OnApartmentPrintReceiptChanged += ApartmentPrintReceiptChanged;
            NotificationHubService.OnAssociationPrintReceiptChanged += AssociationPrintReceiptChanged;

            PayMultipleCommand = ServerCommandWrapperService.GetParallelCommand(PayMultiple);
            OpenReceiptDetailsCommand = ServerCommandWrapperService.GetParallelCommand(OpenReceiptDetails);

            // Messages with InBackground set are ignored; any other app state change reloads the
            // bill.
            Subscriptions.Add(Messenger.Subscribe(async (ChangeStateAppMessages msg) =>
            {
                if (msg.InBackground) { return; }
                await ReloadData();
            }));
        }

        /// <summary>
        /// Applies an association-wide paper receipt setting to every apartment of the held bill;
        /// events for another association, or arriving before a bill with apartments is held, are
        /// ignored.
        /// </summary>
        private void AssociationPrintReceiptChanged(object sender,
            AssociationPrintPaperReceipt associationPrintPaperReceipt)
        {
            if (_associationId != associationPrintPaperReceipt.AssociationId || _bill?.Apartments == null)
            {
                return;
            }

            foreach (var apartment in _bill.Apartments)
            {
                apartment.PrintPaperReceipt = associationPrintPaperReceipt.PrintPaperReceipt;
            }
        }

        /// <summary>
        /// Updates only the apartment whose Id matches the event; an id not in the current bill, or
        /// a missing bill, is ignored.
        /// </summary>
        private void ApartmentPrintReceiptChanged(object sender,
            ApartmentPrintPaperReceipt apartmentPrintPaperReceipt)
        {
            var apartment = _bill?.Apartments?.FirstOrDefault(x => x.Id == apartmentPrintPaperReceipt.ApartmentId);

            if (apartment == null) return;

            apartment.PrintPaperReceipt = apartmentPrintPaperReceipt.PrintPaperReceipt;
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<UtilitiesApartmentsViewModelParameter>();

            _associationId = param.AssociationId;

            SetBill(param.Bill);
        }

        /// <summary>
        /// The bill must not be null, since its fields are read without a check; ItemsSource is
        /// given the bill's own apartment list, so the hub handlers above change the same apartment
        /// objects that were handed to the list.
        /// </summary>
        private void SetBill(Bill bill)
        {
            _bill = bill;
            ReceiptName = _bill.ReceiptName;
            TotalAmount = bill.Total;
            Message = bill.PendingPaymentsMessage;
            ItemsSource = bill.Apartments;
            CanPayMultiple = _bill.CanPayMultiple();
        }

        public ICommand PayMultipleCommand { get; }
        
        public ICommand OpenReceiptDetailsCommand { get; }
        
        public string ReceiptName { get; set; }
        
        public double TotalAmount
        {
            get => _totalAmount;
            set => this.SetProperty(ref _totalAmount, value);
        }

        public string Message
        {
            get => _message;
            set => this.SetProperty(ref _message, value);
        }

        public bool CanPayMultiple
        {
            get => _canPayMultiple;
            set => this.SetProperty(ref _canPayMultiple, value);
        }

        private async Task LoadData()
        {
            // Each load waits on Blocker before touching IsLoading or the bill and releases it at
            // the end, so loads started by resume, the state message and sync are gated by
            // Blocker.
            await Blocker.WaitAsync().ConfigureAwait(false);

            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result = await _paymentApiService.GetBills(_associationId);

                // A failed request leaves the previously shown bill in place.
                if (!result.OperationSucceeded) return;
                
                SetBill(result.Result);
            });
            IsLoading = false;

            Blocker.Release();
        }

        protected override async Task SelectionChanged(object item)
        {
            if (item is not BillApartment billApartment) return;

            // The chosen apartment opens in UtilitiesViewModel as the active apartment, carrying
            // its bill data and the receipt name so that screen can fill itself without a request.
            var parameter = new ViewModelParameter(new UtilitiesViewModelParameter
                { IsActiveApartment = true, AssociationId = _associationId, BillApartment = billApartment, ReceiptName = ReceiptName });

            await NavigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(parameter);
        }

        private async Task PayMultiple()
        {
            var parameter = new ViewModelParameter(new UtilitiesApartmentsViewModelParameter
            {
                AssociationId = _associationId,
                Bill = _bill
            });
            await NavigationService.Navigate<PayMultipleApartmentsViewModel, ViewModelParameter>(parameter);
        }

        private async Task OpenReceiptDetails()
        {
            var parameter = new ViewModelParameter(new UtilitiesApartmentsViewModelParameter
            {
                AssociationId = _associationId,
                Bill = _bill
            });

            await NavigationService.Navigate<ReceiptMultipleApartmentViewModel, ViewModelParameter>(parameter);
        }

        public override async void OnResume()
        {
            base.OnResume();

            // The first resume follows Prepare, which already showed the bill from the parameter,
            // so only later resumes fetch it again.
            if (!_initialized)
            {
                _initialized = true;
                return;
            }

            await ReloadData();
        }

        protected override async Task ReloadData()
        {
            await LoadData();
        }

        protected override async Task SyncData()
        {
            await LoadData();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            NotificationHubService.OnApartmentPrintReceiptChanged -= ApartmentPrintReceiptChanged;
            NotificationHubService.OnAssociationPrintReceiptChanged -= AssociationPrintReceiptChanged;
        }
    }
}
