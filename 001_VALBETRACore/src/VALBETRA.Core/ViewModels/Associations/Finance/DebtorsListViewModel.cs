/*
 * Shows a paged list of debtors for one association and building, fetched through the finances API
 * service and sorted either by apartment or by amount. Prepare reads the navigation parameter and
 * sets the initial sort, the total debt and the empty-state info. ReloadData, SyncData and a
 * sorting change all refetch the first page, and LoadMore appends the pages after it.
 * FillItemsSourceTask and LoadMore both wait on the shared Blocker, so a reload and an append
 * never interleave their updates to CurrentPage, CanLoadMore and ItemsSource. Tapping a debtor
 * that has debt entries opens its details.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Finances;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
	public class DebtorsListViewModel : BaseListViewModel
	{
		readonly IFinancesApiService _financesApiService;
		readonly IAssociationEmptyInfoService _associationEmptyInfoService;

		string _associationId;
		string _buildingId;
		bool _isLoaded;
		double _totalDebt;
		DebtorsSortingType _sortingType;
		string _headerString;

		public override string Title => GetText("Finances.Main.DebtorsString");
		public DebtorsListViewModel(
			IFinancesApiService financesApiService,
			IAssociationEmptyInfoService associationEmptyInfoService)
		{
			_financesApiService = financesApiService;
			_associationEmptyInfoService = associationEmptyInfoService;
			// The command hands the chosen sorting type to ChangeListSorting, which ignores a
			// repeat of the current type.
			ChangeListSortingCommand = ServerCommandWrapperService.GetParallelCommand<DebtorsSortingType>(ChangeListSorting);
		}

		#region -- Public properties --
		
		public bool IsLoaded
		{
			get => _isLoaded;
			set => SetProperty(ref _isLoaded, value);
		}

		public double TotalDebt
		{
			get => _totalDebt;
			set => SetProperty(ref _totalDebt, value);
		}

		public DebtorsSortingType SortingType
		{
			get => _sortingType;
			set
			{
				SetProperty(ref _sortingType, value);
				// The header follows every assignment, even one that leaves the value unchanged;
				// any type other than APARTMENT gets the amount label.
				HeaderString = value == DebtorsSortingType.APARTMENT
					? GetText("Finances.Debtors.SortByApartment")
					: GetText("Finances.Debtors.SortByAmount");
			}
		}

		public string HeaderString
		{
			get => _headerString;
			set => SetProperty(ref _headerString, value);
		}

		/// <summary>
		/// Null unless ItemsSource currently holds an MvxObservableCollection&lt;Debtor&gt;;
		/// LoadMore appends through this, so it expects the collection that FillItemsSourceTask
		/// assigns.
		/// </summary>
		public MvxObservableCollection<Debtor> ManagedItemsSource => ItemsSource as MvxObservableCollection<Debtor>;
		
		#endregion
		
		#region -- ICommand --

		public ICommand ChangeListSortingCommand { get; }
		
		#endregion
		
		#region -- Overrides --
		
		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);

			var param = parameter.Deserialize<DebtorsViewModelParameter>();
			_associationId = param.AssociationId;
			_buildingId = param.BuildingId;
			// Every opening starts sorted by apartment, and the setter fills in the matching
			// header text.
			SortingType = DebtorsSortingType.APARTMENT;
			// The total is taken from the caller's parameter and is not recomputed from the loaded
			// debtors.
			TotalDebt = param.Debt;
			EmptyData = new EmptyData(InternetEmptyViewType.Debtors, _associationEmptyInfoService.GetEmptyInfoByAssociation(_associationId, AssociationInfoType.FinancesDebtorsReport));
		}

		protected override async Task ReloadData()
		{
			await FillItemsSourceTask();
		}

		protected override async Task SyncData()
		{
			await FillItemsSourceTask();
		}

		protected override async Task FillItemsSourceTask()
		{
			// Holds Blocker for the whole fetch and releases it only after IsLoading is cleared,
			// so LoadMore waits behind a reload.
			await Blocker.WaitAsync().ConfigureAwait(false);
			IsLoading = true;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// The page counter is reset before the request, and the first page is always
				// requested with a fixed size of 20 rather than CurrentLimit.
				CurrentPage = 0;
				var tryResult = await _financesApiService.GetDebtorsList(_associationId, SortingType, _buildingId, 0, 20);
				if (!tryResult.OperationSucceeded)
				{
					IsLoaded = false;
					// On failure, debtors already on screen stay visible; the error state is set
					// only when nothing is shown yet.
					if (ItemsSource == null || ItemsSource.Count == 0)
					{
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

				if (tryResult.Result.Content.Count == 0)
				{
					EmptyData.State = EmptyViewState.EmptyList;
				}
				else
				{
					IsLoaded = true;
					EmptyData.State = EmptyViewState.None;
				}

				// After the first page CurrentPage becomes 1, so LoadMore's next request asks for
				// page 1.
				CurrentPage++;
				ItemsSource = new MvxObservableCollection<Debtor>(tryResult.Result.Content);
				// For example, with CurrentLimit 20, a page of 20 debtors leaves loading enabled,
				// while a page of 7 marks the end of the list.
				CanLoadMore = tryResult.Result.Content.Count >= CurrentLimit;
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
				// Checked inside the blocked section, so a reload that ran first decides whether
				// more pages exist.
				if (!CanLoadMore)
					return;

				var tryResult = await _financesApiService.GetDebtorsList(_associationId, SortingType, _buildingId, CurrentPage, CurrentLimit);
				// A failed page leaves CurrentPage and CanLoadMore unchanged, so the next attempt
				// asks for the same page again.
				if (!tryResult.OperationSucceeded)
					return;

				CurrentPage++;
				ManagedItemsSource.AddRange(tryResult.Result.Content);
				CanLoadMore = tryResult.Result.Content.Count >= CurrentLimit;
			});
			IsMoreLoading = false;
			Blocker.Release();
		}
		
		#endregion

		#region -- Private helpers --

		async void ChangeListSorting(DebtorsSortingType sortingType)
		{
			// Choosing the order that is already active does not refetch.
			if (SortingType == sortingType)
				return;

			SortingType = sortingType;
			// SortingType is updated first, so the refetch from page 0 already uses the new order
			// and replaces the list.
			await ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
		}

		#endregion

		#region -- Client methods --

		protected override async Task SelectionChanged(object item)
		{
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				if (!(item is Debtor debtor))
					return;

				// Debtors with a null or empty debt list are not opened.
				if (debtor.Debts == null || !debtor.Debts.Any())
					return;

				await NavigationService
					.Navigate<DebtorDetailsViewModel, ViewModelParameter>(new ViewModelParameter(debtor));
			});
		}

		#endregion
	}
}
