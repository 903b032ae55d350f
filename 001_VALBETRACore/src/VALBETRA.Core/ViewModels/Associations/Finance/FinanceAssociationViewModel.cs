/*
 * Drives an association's finance summary: balance, income, expense and debt for a chosen period
 * and optional building. Prepare reads the navigation parameter and picks one path: show an empty
 * state, use a report it was given, or start LoadData. LoadData fetches the report and maps error
 * keys to empty-view states. InitReport turns the report's nullable figures into amounts and
 * visibility flags. Those flags then gate the commands that open the detailed cash-flow report,
 * the debtors list, account details or an explanatory empty-info page. SelectPeriod edits the
 * shared period object in place and fetches again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    public class FinanceAssociationViewModel : BaseViewModel
    {
        public override string Title => GetText("FinancesString");

        private readonly IFinancesApiService _financesApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        /// <summary>
        /// Set only for an active association in Prepare; while it is null, LoadData shows the
        /// empty list and the empty-info lookups receive a null id.
        /// </summary>
        private Association _association;

        private string _buildingId;
        /// <summary>
        /// Kept from the last report so OpenAccountDetails can pass the list on.
        /// </summary>
        private List<AccountDetail> _accountDetails;

        private bool _isLoading;
        private bool _isLoaded;
        private bool _showAccountDetails;
        private bool _showTotalAmount;

        private double _currentAccountBalance;
        private double _creditAmount;
        private double _debitAmount;
        private double _currentDebtorsAmount;

        private bool _showDebtors;
        private bool _showFinances;
        private bool _financeDetailsAvailable;
        private bool _debtorsDetailsAvailable;

        public FinanceAssociationViewModel(
            IFinancesApiService financesApiService, 
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _financesApiService = financesApiService;
            _associationEmptyInfoService = associationEmptyInfoService;

            SelectPeriodCommand = ServerCommandWrapperService.GetParallelCommand(SelectPeriod);
            // ReloadCommand reruns the same LoadData that Prepare starts on first display.
            ReloadCommand = ServerCommandWrapperService.GetParallelCommand(LoadData);
            ShowArticlesCommand = ServerCommandWrapperService.GetParallelCommand<PaymentDirection>(ShowDetailedReport);
            ShowDebtorsListCommand = ServerCommandWrapperService.GetParallelCommand(ShowDebtorsList);
            OpenAccountDetailsCommand = ServerCommandWrapperService.GetParallelCommand(OpenAccountDetails);

        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        public bool ShowAccountDetails
        {
            get => _showAccountDetails;
            set => SetProperty(ref _showAccountDetails, value);
        }
        public bool ShowTotalAmount
        {
            get => _showTotalAmount;
            set => SetProperty(ref _showTotalAmount, value);
        }
        public double CurrentAccountBalance
        {
            get => _currentAccountBalance;
            set => SetProperty(ref _currentAccountBalance, value);
        }

        public double CreditAmount
        {
            get => _creditAmount;
            set => SetProperty(ref _creditAmount, value);
        }

        public double DebitAmount
        {
            get => _debitAmount;
            set => SetProperty(ref _debitAmount, value);
        }

        public double CurrentDebtorsAmount
        {
            get => _currentDebtorsAmount;
            set => SetProperty(ref _currentDebtorsAmount, value);
        }

        public bool ShowDebtors
        {
            get => _showDebtors;
            set => SetProperty(ref _showDebtors, value);
        }

        public bool ShowFinances
        {
            get => _showFinances;
            set => SetProperty(ref _showFinances, value);
        }

        public bool FinanceDetailsAvailable
        {
            get => _financeDetailsAvailable;
            set => SetProperty(ref _financeDetailsAvailable, value);
        }

        public bool DebtorsDetailsAvailable
        {
            get => _debtorsDetailsAvailable;
            set => SetProperty(ref _debtorsDetailsAvailable, value);
        }

        public FinancialReportPeriodPOCO FinancialReportPeriod { get; set; }

        public ICommand SelectPeriodCommand { get; }

        public ICommand ReloadCommand { get; }

        public IMvxAsyncCommand<PaymentDirection> ShowArticlesCommand { get; }
        
        public ICommand ShowDebtorsListCommand { get; }

        public ICommand OpenAccountDetailsCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var financesParameter = parameter.Deserialize<FinancesViewModelParameter>();
            
            var association = financesParameter.Association;
            _buildingId = financesParameter.BuildingId;

            EmptyData = new EmptyData(InternetEmptyViewType.Finances,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id, AssociationInfoType.Finances));

            // Starts as a default period; SelectPeriod later changes its dates in place, and the
            // same instance is handed to the detailed report.
            FinancialReportPeriod = new FinancialReportPeriodPOCO();

            // A parameter flagged as empty stops here: no request is made and _association stays
            // null.
            if (financesParameter.FinancesEmpty)
            {
                EmptyData.State = EmptyViewState.EmptyList;
                return;
            }

            // Only an active association is stored; an inactive one also ends in the empty list
            // with _association left null.
            if (financesParameter.IsActiveAssociation)
            {
                _association = association;
            }
            else
            {
                EmptyData.State = EmptyViewState.EmptyList;
                return;
            }

            // A report supplied by the caller is shown directly; otherwise LoadData fetches one.
            // Prepare is synchronous, so LoadData is started without being awaited.
            if (financesParameter.Report == null)
            {
                LoadData();
            }
            else
            {
                InitReport(financesParameter.Report);
            }
        }

        private async Task LoadData()
        {
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Covers the ReloadCommand path on screens that Prepare left without an
                // association.
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                EmptyData.State = EmptyViewState.Loading;

                var result = await _financesApiService.GetFinancialReport(
                    _association.Id, 
                    _buildingId, 
                    FinancialReportPeriod.StartDate,
                    FinancialReportPeriod.EndDate);

                // A failure hides the amounts and account details. The literal "finances_empty"
                // key means an empty list, the configured service-unavailable key shows that
                // state, and any other key is treated as no connection.
                if (!result.OperationSucceeded)
                {
                    IsLoaded = false;
                    ShowTotalAmount = false;
                    ShowAccountDetails = false;

                    if(result.ErrorKey == "finances_empty")
                    {
                        EmptyData.State = EmptyViewState.EmptyList;
                    }
                    else if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                    {
                        EmptyData.State = EmptyViewState.ServiceUnavailable;
                    }
                    else
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // Success clears the empty view before InitReport fills in the figures.
                EmptyData.State = EmptyViewState.None;
                
                InitReport(result.Result);
            });
            
            IsLoading = false;
        }

        private void InitReport(FinancesReport report)
        {
            // A null report changes nothing, so whatever was shown stays.
            if (report == null)
                return;

            _accountDetails = report.MoneyAccountDetails;
            // Account details are offered only with two or more accounts; a null list compares as
            // false, so they are hidden too.
            ShowAccountDetails = report.MoneyAccountDetails?.Count > 1;

            // A null balance shows as 0 with the total hidden.
            CurrentAccountBalance = report.Balance ?? 0;
            ShowTotalAmount = report.Balance != null;

            // Each missing figure shows as 0 but also switches off its section. For example,
            // Income 500 with Expense null gives CreditAmount 500, DebitAmount 0 and ShowFinances
            // false, so IsLoaded ends false.
            CreditAmount = report.Income ?? 0;
            DebitAmount = report.Expense ?? 0;
            CurrentDebtorsAmount = report.Debt ?? 0;

            ShowDebtors = report.Debt != null;
            ShowFinances = report.Income != null && report.Expense != null;

            // Details in either direction enable the shared ShowArticlesCommand; the direction
            // actually opened comes from the command argument.
            FinanceDetailsAvailable = report.IncomeDetailsAvailable || report.ExpenseDetailsAvailable;
            DebtorsDetailsAvailable = report.DebtDetailsAvailable;

            IsLoaded = ShowFinances;
        }

        private async Task ShowDetailedReport(PaymentDirection direction)
        {
            // Without income and expense figures, the tap opens the cash-flow empty-info page
            // instead; with figures but no details available, it does nothing.
            if (!ShowFinances)
            {
                await OpenFinancesCashFlowEmptyDetails();
                return;
            }

            if (!FinanceDetailsAvailable)
                return;

            // The period object itself goes into the parameter, so the detailed screen starts from
            // the same dates.
            await NavigationService.Navigate<DetailedReportAssociationsViewModel, ViewModelParameter>(
                new ViewModelParameter(new Units.Associations.ViewModelParameters.Finances.DetailedReportParameter
                {
                    AssociationId = _association.Id,
                    FinancialReportPeriod = FinancialReportPeriod,
                    PaymentDirection = direction,
                    BuildingId = _buildingId
                }));
        }

        private async Task ShowDebtorsList()
        {
            // Same gating as the cash-flow report: no debt figure opens the debtors empty-info
            // page, and a debt without details does nothing.
            if (!ShowDebtors)
            {
                await OpenFinancesDebtorsEmptyDetails();
                return;
            }

            if (!DebtorsDetailsAvailable)
                return;

            // The current debt total is handed over together with the association type, id and
            // building.
            await NavigationService.Navigate<DebtorsListViewModel, ViewModelParameter>(
                new ViewModelParameter(new DebtorsViewModelParameter
                {
                    AssociationType = _association.Type,
                    AssociationId = _association.Id,
                    Debt = CurrentDebtorsAmount,
                    BuildingId = _buildingId
                }));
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

            var selectedPeriod = result?.Deserialize<PeriodParameter>();

            if (selectedPeriod == null)
                return;

            // Choosing the same range skips the refetch.
            if (selectedPeriod.StartDate == FinancialReportPeriod.StartDate && selectedPeriod.EndDate == FinancialReportPeriod.EndDate)
                return;

            FinancialReportPeriod.StartDate = selectedPeriod.StartDate;
            FinancialReportPeriod.EndDate = selectedPeriod.EndDate;

            await LoadData();
        }

        private async Task OpenFinancesCashFlowEmptyDetails()
        {
            // _association can be null here, so the lookup may receive a null id, and a missing
            // info entry gives null HTML text.
            var info = _associationEmptyInfoService
                .GetEmptyInfoByAssociation(_association?.Id, AssociationInfoType.FinancesCashFlowReport);

            await NavigationService.Navigate<EmptyViewDetailsViewModel, ViewModelParameter>(
                new ViewModelParameter(new Common.Models.ViewModelParameters.EmptyViewDetailsViewModelParameter
                {
                    ViewType = InternetEmptyViewType.DetailedFinancialReport,
                    HtmlText = info?.Details
                }
            ));
        }
        private async Task OpenFinancesDebtorsEmptyDetails()
        {
            var info = _associationEmptyInfoService
                .GetEmptyInfoByAssociation(_association?.Id, AssociationInfoType.FinancesDebtorsReport);

            await NavigationService.Navigate<EmptyViewDetailsViewModel, ViewModelParameter>(
                new ViewModelParameter(new Common.Models.ViewModelParameters.EmptyViewDetailsViewModelParameter
                {
                    ViewType = InternetEmptyViewType.Debtors,
                    HtmlText = info?.Details
                }
            ));
        }

        private async Task OpenAccountDetails()
        {
            // Does nothing unless InitReport found more than one account.
            if (!ShowAccountDetails || _accountDetails == null)
            {
                return;
            }

            await NavigationService.Navigate<AccountDetailsViewModel, ViewModelParameter>(
                    new ViewModelParameter(_accountDetails)
                    );
        }
    }
}
