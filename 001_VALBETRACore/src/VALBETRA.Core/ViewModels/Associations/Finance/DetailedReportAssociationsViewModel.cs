/*
 * Shows an income or expense cash-flow report for one association and building over a chosen
 * period, as a total plus a list of report items. Prepare takes the direction, period and ids from
 * the navigation parameter and sets the title. Initialize, ReloadCommand, SyncData and a changed
 * period all run LoadData, which requests the expense report for DEBIT and the income report
 * otherwise, then passes the result to InitReport. The period object is changed in place by the
 * period picker's result and is handed on to the payments screen when an item is tapped.
 */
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
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
	public class DetailedReportAssociationsViewModel : BaseViewModel
	{
		readonly IFinancesApiService _financesApiService;
		readonly IAssociationEmptyInfoService _associationEmptyInfoService;

		string _associationId;
		string _buildingId;
		bool _isLoading;
		bool _isLoaded;
		System.Collections.Generic.List<DetailReportItem> _articlesItemsSource;
		double _directionAmount;

		public DetailedReportAssociationsViewModel(
			IFinancesApiService financesApiService,
			IAssociationEmptyInfoService associationEmptyInfoService)
		{
			_financesApiService = financesApiService;
			_associationEmptyInfoService = associationEmptyInfoService;
			SelectPeriodCommand = ServerCommandWrapperService.GetParallelCommand(SelectPeriod);
			ReloadCommand = ServerCommandWrapperService.GetParallelCommand(LoadData);
			ShowArticlePaymentsCommand = ServerCommandWrapperService
				.GetParallelCommand<DetailReportItem>(ShowArticlePayments);
		}

		public override string Title { get; set; }
		/// <summary>
		/// Decides which report LoadData requests, and is copied onto every loaded item.
		/// </summary>
		private PaymentDirection PaymentDirection { get; set; }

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

		public System.Collections.Generic.List<DetailReportItem> ArticlesItemsSource
		{
			get => _articlesItemsSource;
			set => SetProperty(ref _articlesItemsSource, value);
		}

		public double DirectionAmount
		{
			get => _directionAmount;
			set => SetProperty(ref _directionAmount, value);
		}

		public FinancialReportPeriodPOCO FinancialReportPeriod { get; set; }

		public ICommand SelectPeriodCommand { get; }
		public ICommand ReloadCommand { get; }
		public ICommand ShowArticlePaymentsCommand { get; }

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);

			var param = parameter.Deserialize<DetailedReportParameter>();

			_associationId = param.AssociationId;
			_buildingId = param.BuildingId;
			PaymentDirection = param.PaymentDirection;
			// CREDIT gets the credit title; any other direction gets the debit title.
			Title = param.PaymentDirection == PaymentDirection.CREDIT
				? GetText("Finances.Main.CreditString")
				: GetText("Finances.Main.DebitString");
			// SelectPeriod later changes the dates on this same object instead of replacing it.
			FinancialReportPeriod = param.FinancialReportPeriod;
			EmptyData = new EmptyData(InternetEmptyViewType.DetailedFinancialReport, _associationEmptyInfoService.GetEmptyInfoByAssociation(_associationId, AssociationInfoType.FinancesCashFlowReport));
		}

		public override async Task Initialize()
		{
			// Not awaited, so Initialize returns while the report is still loading.
			LoadData();
		}

		async Task LoadData()
		{
			IsLoading = true;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// DEBIT maps to the expense report; every other direction maps to the income
				// report.
				var tryResult = PaymentDirection == PaymentDirection.DEBIT
					? await _financesApiService.GetExpenseReport(_associationId, _buildingId, FinancialReportPeriod.StartDate, FinancialReportPeriod.EndDate)
					: await _financesApiService.GetIncomeReport(_associationId, _buildingId, FinancialReportPeriod.StartDate, FinancialReportPeriod.EndDate);
				if (!tryResult.OperationSucceeded)
				{
					// On failure, a report already on screen stays visible; the error state and
					// IsLoaded = false apply only when nothing is shown yet.
					if (ArticlesItemsSource == null || ArticlesItemsSource.Count == 0)
					{
						IsLoaded = false;
						if (tryResult.ErrorKey == AppSettings.ServiceUnavailableError)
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

				IsLoaded = true;
				// A null result and a result without details both count as empty; existing items
				// are cleared so a previous period's articles do not remain on screen.
				if (tryResult.Result?.Details == null || tryResult.Result.Details.Count == 0)
				{
					ArticlesItemsSource?.Clear();
					EmptyData.State = EmptyViewState.EmptyList;
				}
				else
				{
					EmptyData.State = EmptyViewState.None;
				}

				// Runs in both branches; for a null result InitReport returns at once, so
				// DirectionAmount keeps its previous value.
				InitReport(tryResult.Result);
			});
			IsLoading = false;
		}

		protected override async Task SyncData()
		{
			await LoadData();
		}

		void InitReport(DetailedReport detailedReport)
		{
			if (detailedReport == null)
				return;

			DirectionAmount = detailedReport.Amount;
			ArticlesItemsSource = detailedReport.Details;
			// Each item is given the report's direction, which ShowArticlePayments also passes
			// along for the chosen item.
			ArticlesItemsSource?.ForEach(x => x.PaymentDirection = PaymentDirection);
		}

		async Task SelectPeriod()
		{
			var result = await NavigationService.Navigate<SelectPeriodAssociationsViewModel, ViewModelParameter, ViewModelResult>(
				new ViewModelParameter(new PeriodParameter
				{
					StartDate = FinancialReportPeriod.StartDate,
					EndDate = FinancialReportPeriod.EndDate
				}));
			// The result is null when the picker closes without returning a period, and nothing
			// changes.
			var periodParam = result?.Deserialize<PeriodParameter>();
			if (periodParam == null)
				return;

			// Choosing the same start and end dates skips the reload.
			if (periodParam.StartDate == FinancialReportPeriod.StartDate &&
			    periodParam.EndDate == FinancialReportPeriod.EndDate)
				return;

			// Both dates are written before LoadData runs, so the request uses the new range.
			FinancialReportPeriod.StartDate = periodParam.StartDate;
			FinancialReportPeriod.EndDate = periodParam.EndDate;
			await LoadData();
		}

		async Task ShowArticlePayments(DetailReportItem item)
		{
			// Items whose details are unavailable do not open a payments list.
			if (!item.DetailsAvailable)
				return;

			// The payments screen receives this item's id, name and amount together with the
			// report's current period, direction and ids.
			await NavigationService.Navigate<DetailedReportPaymentsViewModel, ViewModelParameter>(
				  new ViewModelParameter(new DetailReportByFlowItemParameter
				  {
					  AssociationId = _associationId,
					  FinancialReportPeriod = FinancialReportPeriod,
					  FlowItemId = item.FlowItemId,
					  PaymentDirection = PaymentDirection,
					  FlowItemName = item.FlowItemName,
					  FlowItemTotalAmount = item.Amount,
					  BuildingId = _buildingId
				  })
			);
		}
	}
}
