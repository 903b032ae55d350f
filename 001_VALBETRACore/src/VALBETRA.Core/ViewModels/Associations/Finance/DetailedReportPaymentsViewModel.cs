/*
 * Shows the paged list of payments behind one income or expense line of an association's financial
 * report, along with that line's total. Prepare copies the association, building, flow item,
 * direction, period and starting total from the navigation parameter. FillItemsSourceTask then
 * fetches the first page from the expense or income endpoint that the direction selects. LoadMore
 * appends later pages, driven by CurrentPage and CanLoadMore. Both loaders wait on Blocker before
 * paging and release it afterwards, so a reload and an append coordinate through it. Tapping a row
 * opens one of two transaction-detail screens, and SelectPeriod edits the period in place and
 * reloads from the first page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    public class DetailedReportPaymentsViewModel : BaseListViewModel
    {
        /// <summary>
        /// Set from the flow item's name in Prepare rather than from a resource string.
        /// </summary>
        public override string Title { get; set; }

        private readonly IFinancesApiService _financesApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;

        /// <summary>
        /// Request keys copied from the navigation parameter in Prepare; every report and detail
        /// call below reads them, so Prepare must run before any load.
        /// </summary>
        private string _associationId;
        private string _buildingId;
        private string _flowItemId;

        /// <summary>
        /// Chooses which endpoint is queried (DEBIT queries expenses, any other value queries
        /// income) and is stamped onto every loaded row.
        /// </summary>
        private PaymentDirection _paymentDirection;
        private double _flowItemTotalAmount;
        private bool _isLoaded;

        public DetailedReportPaymentsViewModel(
            IFinancesApiService financesApiService, 
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _financesApiService = financesApiService;
            _associationEmptyInfoService = associationEmptyInfoService;

            SelectPeriodCommand = ServerCommandWrapperService.GetParallelCommand(SelectPeriod);

            // Placeholder so EmptyData is not null before Prepare replaces it with one that
            // carries the association's cash-flow info.
            EmptyData = new EmptyData(InternetEmptyViewType.DetailedFinancialReport);
        }

        /// <summary>
        /// Starts as the total handed in by the caller, then takes the server's TotalAmount after
        /// each successful first-page load, or 0 when the period has no payments.
        /// </summary>
        public double FlowItemTotalAmount
        {
            get => _flowItemTotalAmount;
            set => SetProperty(ref _flowItemTotalAmount, value);
        }

        /// <summary>
        /// Set false only by a failed first load that left the list empty; a failure while rows are
        /// already shown keeps the previous value.
        /// </summary>
        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        public FinancialReportPeriodPOCO FinancialReportPeriod { get; set; }

        public ICommand SelectPeriodCommand { get; }

        /// <summary>
        /// Typed view of ItemsSource used by LoadMore's AddRange; the cast works because
        /// FillItemsSourceTask always assigns an MvxObservableCollection.
        /// </summary>
        public MvxObservableCollection<DetailedReportByFlowsItems> ManagedItemsSource => ItemsSource as MvxObservableCollection<DetailedReportByFlowsItems>;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var reportParametr = parameter.Deserialize<DetailReportByFlowItemParameter>();
            Title = reportParametr.FlowItemName;
            _associationId = reportParametr.AssociationId;
            _buildingId = reportParametr.BuildingId;
            _flowItemId = reportParametr.FlowItemId;
            _paymentDirection = reportParametr.PaymentDirection;
            FinancialReportPeriod = reportParametr.FinancialReportPeriod;
            FlowItemTotalAmount = reportParametr.FlowItemTotalAmount;

            // Rebuilt here because the association id is only known now; it keeps the same view
            // type as the constructor's placeholder.
            EmptyData = new EmptyData(
                InternetEmptyViewType.DetailedFinancialReport,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(
                    _associationId,
                    Units.Associations.Enums.AssociationInfoType.FinancesCashFlowReport));
        }

        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        /// <summary>
        /// Sync performs the same full first-page reload as ReloadData.
        /// </summary>
        protected override async Task SyncData() => await FillItemsSourceTask();

        protected override async Task FillItemsSourceTask()
        {
            // LoadMore waits on the same Blocker, so it cannot append to a list that is being
            // replaced or move CurrentPage in the middle of a reload.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Paging restarts: the first request asks for page 0 with 20 rows, and CurrentPage
                // becomes 1 once it succeeds.
                CurrentPage = 0;
                var result = _paymentDirection == PaymentDirection.DEBIT
                    ? await _financesApiService.GetExpenseReportByFlowsItems(_associationId, 
                        _flowItemId, 
                        _buildingId, 
                        FinancialReportPeriod.StartDate,
                        FinancialReportPeriod.EndDate,
                        0,
                        20)
                    : await _financesApiService.GetIncomeReportByFlowsItems(_associationId, 
                        _flowItemId, 
                        _buildingId, 
                        FinancialReportPeriod.StartDate,
                        FinancialReportPeriod.EndDate, 
                        0,
                        20);
                // On failure, an existing list stays on screen untouched; only when nothing is
                // shown yet does the empty view switch to the service-unavailable or no-connection
                // state.
                if (!result.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        IsLoaded = false;

                        if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        else
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                IsLoaded = true;
                // An empty result clears rows left from the previous period and zeroes the total,
                // so the header matches the empty list.
                if (result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                    FlowItemTotalAmount = 0;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;

                    FlowItemTotalAmount = result.Result.TotalAmount;
                }

                CurrentPage++;

                // Every row gets this screen's direction, so SelectionChanged can pass it on to
                // the detail screens.
                result.Result.Content.ForEach(x => x.PaymentDirection = _paymentDirection);

                // A new collection replaces the old one instead of being cleared and refilled,
                // which keeps ManagedItemsSource castable for LoadMore.
                ItemsSource = new MvxObservableCollection<DetailedReportByFlowsItems>(result.Result.Content);

                // A full page suggests more data. For example, with CurrentLimit 20, a page of 20
                // rows enables LoadMore, while 7 rows stops it.
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
                
            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Checked after taking Blocker, so a reload that just finished with a short page
                // stops this append.
                if (!CanLoadMore)
                    return;

                var result = _paymentDirection == PaymentDirection.DEBIT
                    ? await _financesApiService.GetExpenseReportByFlowsItems(_associationId, 
                        _flowItemId, 
                        _buildingId,
                        FinancialReportPeriod.StartDate,
                        FinancialReportPeriod.EndDate, 
                        CurrentPage,
                        CurrentLimit)
                    : await _financesApiService.GetIncomeReportByFlowsItems(_associationId, 
                        _flowItemId, 
                        _buildingId,
                        FinancialReportPeriod.StartDate,
                        FinancialReportPeriod.EndDate, 
                        CurrentPage,
                        CurrentLimit);
                // A failed page is dropped, and CurrentPage stays unchanged, so the next attempt
                // asks for the same page.
                if (!result.OperationSucceeded)
                    return;

                // Advanced only after success. After the first load CurrentPage is 1, so this
                // request asked for page 1 and the next one asks for page 2.
                CurrentPage++;

                result.Result.Content.ForEach(x => x.PaymentDirection = _paymentDirection);

                ManagedItemsSource.AddRange(result.Result.Content);

                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }
        
        protected override async Task SelectionChanged(object item)
        {
            // Anything that is not a report row is ignored.
            if (!(item is DetailedReportByFlowsItems detailedReportByFlowsItem))
                return;

            // DetailsAvailable wins when both flags are set; a row with neither flag opens
            // nothing.
            if (detailedReportByFlowsItem.DetailsAvailable)
                await OpenTransactionDetails(detailedReportByFlowsItem);
            else if (detailedReportByFlowsItem.DetailsByTaxSalaryAvailable)
                await OpenTransactionDetailsByTaxSalary(detailedReportByFlowsItem);
        }

        private async Task OpenTransactionDetails(DetailedReportByFlowsItems detailedReportByFlowsItem)
        {
            await ServerCommandWrapperService
                .InternetServerCommandWrapperWithBusy(async () =>
                {
                    // Details are requested with the row id plus this screen's flow item id; the
                    // tax/salary variant below needs only the row id.
                    var result = await _financesApiService.GetTransactionDetails(detailedReportByFlowsItem.Id, _flowItemId);
                    if (!result.OperationSucceeded)
                    {
                        // On failure the user sees an alert and stays on this list.
                        await AsyncAlertFromResources("Finances.DetailedReport.TransactionDetails.Error");
                        return;
                    }

                    await NavigationService.Navigate<TransactionDetailsViewModel, ViewModelParameter>(
                        new ViewModelParameter(new TransactionDetailsViewModelParameter
                        {
                            TransactionDetails = result.Result,
                            PaymentDirection = detailedReportByFlowsItem.PaymentDirection,
                            TransactionType = detailedReportByFlowsItem.TransactionType
                        }));
                });
        }

        private async Task OpenTransactionDetailsByTaxSalary(DetailedReportByFlowsItems detailedReportByFlowsItem)
        {
            await ServerCommandWrapperService
                .InternetServerCommandWrapperWithBusy(async () =>
                {
                    var result = await _financesApiService.GetTransactionDetailsByTaxSalary(detailedReportByFlowsItem.Id);
                    if (!result.OperationSucceeded)
                    {
                        await AsyncAlertFromResources("Finances.DetailedReport.TransactionDetails.Error");
                        return;
                    }

                    await NavigationService.Navigate<TransactionDetailsByTaxSalaryViewModel, ViewModelParameter>(
                        new ViewModelParameter(new TransactionDetailsByTaxSalaryViewModelParameter
                        {
                            TransactionDetails = result.Result,
                            PaymentDirection = detailedReportByFlowsItem.PaymentDirection,
                            TransactionType = detailedReportByFlowsItem.TransactionType
                        }));
                });
        }

        private async Task SelectPeriod()
        {
            var result = await NavigationService
                .Navigate<SelectPeriodAssociationsViewModel, ViewModelParameter, ViewModelResult>(
                    new ViewModelParameter(new PeriodParameter
                    {
                        StartDate = FinancialReportPeriod.StartDate,
                        EndDate = FinancialReportPeriod.EndDate
                    }));

            // A null navigation result leaves the report as it is.
            var selectedPeriod = result?.Deserialize<PeriodParameter>();

            if (selectedPeriod == null)
                return;

            // Choosing the same range skips a server round trip.
            if (selectedPeriod.StartDate == FinancialReportPeriod.StartDate && selectedPeriod.EndDate == FinancialReportPeriod.EndDate)
                return;

            // The period object is edited in place rather than replaced, and then the list reloads
            // from page 0.
            FinancialReportPeriod.StartDate = selectedPeriod.StartDate;
            FinancialReportPeriod.EndDate = selectedPeriod.EndDate;

            await FillItemsSourceTask();
        }
    }
}
