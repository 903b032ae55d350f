/*
 * Shows the bill type details of one apartment in an association, with its total, pending-payments
 * message and whether several can be paid together. Prepare takes the apartment and its details
 * from the navigation parameter and sets up the empty-view data. LoadData later fetches the
 * association's bills, picks the same apartment by id, and either refills the list or switches the
 * empty view to an error or empty state. The paper receipt flag is kept current from notification
 * hub events and handed to ReceiptSingleApartmentViewModel when receipt details are opened.
 * Selecting a detail, directly or through a BillFlowItemSelectedMessage, opens
 * BillOperationsViewModel only while the network is reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class UtilitiesViewModel : BaseListViewModel
    {
        private readonly IPaymentApiService _paymentApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        private readonly INetworkAccessibilityService _networkAccessibilityService;

        private string _associationId;
        private string _apartmentId;
        private bool _printPaperReceipt;
        private bool _initialized;

        private double _totalAmount;
        private bool _canPayMultiple;
        private string _message;
        private bool _isLoaded;

        public override string Title => GetText("UtilitiesOnlineString");

        public string ApartmentInfo { get; set; }
        public string ReceiptName { get; set; }

        public double TotalAmount
        {
            get => _totalAmount;
            set => this.SetProperty(ref _totalAmount, value);
        }

        public bool CanPayMultiple
        {
            get => _canPayMultiple;
            set => this.SetProperty(ref _canPayMultiple, value);
        }

        public string Message
        {
            get => _message;
            set => this.SetProperty(ref _message, value);
        }

        /// <summary>
        /// ItemsSource holds the list of BillTypeDetailPOCO wrappers built by SetUtilities, and
        /// this property casts it back to that type.
        /// </summary>
        public List<BillTypeDetailPOCO> ManagedItemsSource
        {
            get => (List<BillTypeDetailPOCO>)ItemsSource;
            set => ItemsSource = value;
        }

        /// <summary>
        /// IsLoaded tells LoadData whether apartment data is on screen; while it is true, a failed
        /// request keeps the current list instead of showing an error view.
        /// </summary>
        public bool IsLoaded
        {
            get => _isLoaded;
            set => this.SetProperty(ref _isLoaded, value);
        }

        public ICommand PayMultipleCommand { get; }

        public ICommand OpenReceiptDetailsCommand { get; }

        public UtilitiesViewModel(IPaymentApiService paymentApiService,
            IAssociationEmptyInfoService associationEmptyInfoService,
            INetworkAccessibilityService networkAccessibilityService)
        {
            _paymentApiService = paymentApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
            _networkAccessibilityService = networkAccessibilityService;

            NotificationHubService.OnApartmentPrintReceiptChanged += ApartmentPrintReceiptChanged;

            Subscriptions.Add(Messenger.Subscribe(async (ChangeStateAppMessages msg) =>
            {
                if (msg.InBackground) { return; }
                await ReloadData();
            }));

            // A BillFlowItemSelectedMessage leads to the same BillOperationsViewModel navigation
            // as selecting a row.
            Subscriptions.Add(Messenger.Subscribe(async (BillFlowItemSelectedMessage msg) =>
            {
                await SelectedFlowItem(msg.BillTypeDetail, msg.BillFlowItemDetail, msg.UtilityType);
            }));

            PayMultipleCommand = ServerCommandWrapperService.GetParallelCommand(PayMultiple);
            OpenReceiptDetailsCommand = ServerCommandWrapperService.GetParallelCommand(OpenReceiptDetails);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<UtilitiesViewModelParameter>();

            _associationId = param.AssociationId;

            // Apartment data is taken only when the parameter marks an active apartment and
            // carries its BillApartment; otherwise _apartmentId stays empty and the screen starts
            // in the empty-list state.
            if (param.IsActiveApartment && param.BillApartment != null)
            {
                var billApartment = param.BillApartment;
                _apartmentId = billApartment.Id;
                _printPaperReceipt = billApartment.PrintPaperReceipt;
                ReceiptName = param.ReceiptName;
                // The Utilities.PanAbbr text is a format string filled with the apartment's Pan,
                // and ApartmentInfo joins the apartment name and that text with a space.
                var apartmentPan = string.Format(Translator.GetText("Utilities.PanAbbr"), billApartment.Pan);
                ApartmentInfo = billApartment.Name + " " + apartmentPan;

                SetUtilities(param.BillApartment);
                IsLoaded = true;
            }

            // The empty-view info for the UtilitiesOnline section is looked up by the parameter's
            // ApartmentId.
            EmptyData = new EmptyData(InternetEmptyViewType.Utilities,
                _associationEmptyInfoService.GetEmptyInfoByApartment(param.ApartmentId,
                    AssociationInfoType.UtilitiesOnline));

            if (string.IsNullOrEmpty(_apartmentId))
            {
                EmptyData.State = EmptyViewState.EmptyList;
            }
        }

        private async Task LoadData()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);

            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Without an apartment id there is nothing to fetch, so the empty-list state is
                // set and no request is made.
                if (string.IsNullOrEmpty(_apartmentId))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    var result = await _paymentApiService.GetBills(_associationId);

                    if (!result.OperationSucceeded)
                    {
                        // Error states replace the list only when nothing has been loaded yet; a
                        // ServiceUnavailableError key shows the service-unavailable view and any
                        // other error shows the no-connection view.
                        if (!IsLoaded)
                        {
                            if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                            {
                                EmptyData.State = EmptyViewState.ServiceUnavailable;
                            }
                            else
                            {
                                EmptyData.State = EmptyViewState.NoInternetConnection;
                            }
                        }

                        return;
                    }

                    // The bills come for the whole association, so the apartment matching
                    // _apartmentId is picked out of them.
                    var apartment = result.Result.Apartments?.FirstOrDefault(x => x.Id == _apartmentId);

                    // The null-conditional chain yields null when the apartment is missing, and ??
                    // true turns that into the empty case, so a missing apartment, null
                    // TypeDetails or an empty list all clear the items and reset IsLoaded.
                    if (apartment?.TypeDetails.IsNullOrEmpty() ?? true)
                    {
                        EmptyData.State = EmptyViewState.EmptyList;
                        IsLoaded = false;
                        ItemsSource?.Clear();

                        return;
                    }

                    EmptyData.State = EmptyViewState.None;
                    IsLoaded = true;
                    SetUtilities(apartment);
                }
            });
            IsLoading = false;

            Blocker.Release();
        }

        public override async void OnResume()
        {
            base.OnResume();

            // Skips the first resume because Prepare already filled the screen; later resumes
            // reload.
            if (!_initialized)
            {
                _initialized = true;
                return;
            }

            await ReloadData();
        }

        /// <summary>
        /// Wraps each bill type detail in a BillTypeDetailPOCO for the list; a null apartment
        /// leaves the current values unchanged.
        /// </summary>
        private void SetUtilities(BillApartment billApartment)
        {
            if (billApartment == null) return;

            Message = billApartment.PendingPaymentsMessage;
            TotalAmount = billApartment.Amount;
            ItemsSource = billApartment.TypeDetails.Select(x => new BillTypeDetailPOCO(x)).ToList();
            CanPayMultiple = billApartment.CanPayMultiple();
        }

        private void ApartmentPrintReceiptChanged(object sender,
            ApartmentPrintPaperReceipt apartmentPrintPaperReceipt)
        {
            // Only events for this screen's apartment update the flag; it is private and read only
            // when opening receipt details.
            if (apartmentPrintPaperReceipt.ApartmentId != _apartmentId) return;

            _printPaperReceipt = apartmentPrintPaperReceipt.PrintPaperReceipt;
        }

        protected override async Task ReloadData()
        {
            await LoadData();
        }

        protected override async Task SyncData()
        {
            await LoadData();
        }

        protected override async Task SelectionChanged(object item)
        {
            if (item is not BillTypeDetailPOCO billTypeDetail) return;

            // Opening bill operations requires network access; without it an alert is shown and
            // the screen stays.
            if (!_networkAccessibilityService.HasAccess)
            {
                await AsyncAlertFromResources("ConnectionRequiredString");

                return;
            }

            var parameter = new ViewModelParameter(new BillOperationsViewModelParameter
            {
                AssociationId = _associationId,
                ApartmentId = _apartmentId,
                BillTypeDetail = billTypeDetail.BillTypeDetail
            });

            await NavigationService.Navigate<BillOperationsViewModel, ViewModelParameter>(parameter);
        }

        protected async Task SelectedFlowItem(BillTypeDetailPOCO billTypeDetail,
            BillFlowItemDetail billFlowItemDetail, UtilityType type)
        {
            if (!_networkAccessibilityService.HasAccess)
            {
                await AsyncAlertFromResources("ConnectionRequiredString");

                return;
            }

            var parameter = new ViewModelParameter(new BillOperationsViewModelParameter
            {
                AssociationId = _associationId,
                ApartmentId = _apartmentId,
                BillTypeDetail = billTypeDetail.BillTypeDetail
            });

            await NavigationService.Navigate<BillOperationsViewModel, ViewModelParameter>(parameter);
        }

        private async Task PayMultiple()
        {
            // Passes the BillTypeDetail of every listed item; BillTypeDetails is null when no list
            // is set.
            await NavigationService.Navigate<PayApartmentViewModel, ViewModelParameter>(new ViewModelParameter(new PayMultipleViewModelParameter
            {
                AssociationId = _associationId,
                ApartmentId = _apartmentId,
                BillTypeDetails = ManagedItemsSource?.Select(x => x.BillTypeDetail).ToList()
            }));
        }

        private async Task OpenReceiptDetails()
        {
            // The parameter reuses ApartmentPrintPaperReceipt, which
            // ReceiptSingleApartmentViewModel.Prepare reads back into its apartment id, print flag
            // and receipt name.
            var parameter = new ViewModelParameter(new ApartmentPrintPaperReceipt
            {
                ApartmentId = _apartmentId,
                PrintPaperReceipt = _printPaperReceipt,
                ReceiptName = ReceiptName
            });

            await NavigationService.Navigate<ReceiptSingleApartmentViewModel, ViewModelParameter>(parameter);
        }

        /// <summary>
        /// Detaches the hub handler attached in the constructor so events stop reaching a destroyed
        /// view model.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            NotificationHubService.OnApartmentPrintReceiptChanged -= ApartmentPrintReceiptChanged;
        }
    }
}
