/*
 * Lists the apartments of a building chosen on an earlier screen, filters them by text, and adds
 * the user to a picked apartment with a role. Prepare stores the searched association and the
 * navigation type. FillItemsSourceTask loads the unfiltered first page, Search reloads the first
 * page whenever SearchQuery changes, and LoadMore appends further pages for the current query. All
 * three wait on the shared Blocker while they change CurrentPage, ItemsSource and CanLoadMore.
 * Selecting an apartment opens a role selector built from its ApartmentType; the role commands
 * call AddApartment, which either moves to the main screen or closes this one, depending on
 * AddPropertyNavigationType.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.PlatformAbstractions;
using MvvmCross;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
	public class SelectApartmentViewModel : BaseListViewModel, IAddPropertyViewModel
	{
		private readonly IPropertyApplyApiService _propertyApplyApiService;
		private readonly IUserApartmentsService _userApartmentsService;

		/// <summary>
		/// Holds the association and building being searched; every request reads its AssociationId
		/// and BuildingId.
		/// </summary>
		private SearchedAssociation _searchedAssociation;
		private string _searchQuery;

		public override string Title => GetText("SearchAddress.SelectApartment.Title");
		/// <summary>
		/// Decides what follows a successful add: System moves on to the main screen, and any other
		/// value closes this screen.
		/// </summary>
		public AddPropertyNavigationType AddPropertyNavigationType { get; set; }

		public SelectApartmentViewModel(IPropertyApplyApiService propertyApplyApiService, IUserApartmentsService userApartmentsService)
		{
			_propertyApplyApiService = propertyApplyApiService;
			_userApartmentsService = userApartmentsService;

			ChooseHabitantRoleCommand = ServerCommandWrapperService.GetParallelCommand<Apartment>(ChooseHabitant);
			ChooseTenantRoleCommand = ServerCommandWrapperService.GetParallelCommand<Apartment>(ChooseTenantRole);
			ChooseOwnerRoleCommand = ServerCommandWrapperService.GetParallelCommand<Apartment>(ChooseOwnerRole);

			ClearSearchCommand = ServerCommandWrapperService.GetParallelCommand(ClearSearch);

			EmptyData = new EmptyData(InternetEmptyViewType.SelectApartment);
		}

		public string SearchQuery
		{
			get => _searchQuery;
			set
			{
				SetProperty(ref _searchQuery, value);
				// Every change starts a new first-page search, including ClearSearch setting an
				// empty string. The task is discarded so the setter returns at once, and
				// successive searches wait their turn on the Blocker.
				_ = Search(value);
			}
		}
		public MvxObservableCollection<Apartment> ManagedItemsSource 
		{ 
			get => ItemsSource as MvxObservableCollection<Apartment>;
			set => ItemsSource = value;
		}
		/// <summary>
		/// Not bound from the view; ChooseRole passes these, with the apartment type, to
		/// GetApartmentTypeActions to build the selector's entries.
		/// </summary>
		private ICommand ChooseHabitantRoleCommand { get; }
		private ICommand ChooseTenantRoleCommand { get; }
		private ICommand ChooseOwnerRoleCommand { get; }
		public ICommand ClearSearchCommand { get; }

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			// A null parameter leaves the association and the navigation type at their defaults.
			if (parameter == null)
			{
				return;
			}

			var paramModel = parameter.Deserialize<SelectApartmentViewModelParameter>();

			_searchedAssociation = paramModel.Association;
			AddPropertyNavigationType = paramModel.AddPropertyNavigationType;
		}

		#region -- Private helpers --

		protected override async Task SelectionChanged(object item)
		{
			// Taps on anything other than an Apartment are ignored.
			if (!(item is Apartment apartment))
				return;

			ChooseRole(apartment);
		}

		private void ChooseRole(Apartment apartment)
		{
			var actions = apartment.ApartmentType.GetApartmentTypeActions(ChooseHabitantRoleCommand, ChooseTenantRoleCommand, ChooseOwnerRoleCommand);

			// The selector is titled with the status text and has a cancel entry; its callback
			// hands the picked entry and this apartment to MakeChoose.
			UserInteractionService.Selector(actions, selector => MakeChoose(selector, apartment), GetText("YourStatusString"), GetText("CancelString"));
		}

		private Task ChooseHabitant(Apartment apartment)
		{
			return AddApartment(apartment, RoleInApartment.HABITANT);
		}

		private Task ChooseTenantRole(Apartment apartment)
		{
			return AddApartment(apartment, RoleInApartment.TENANT);
		}

		private Task ChooseOwnerRole(Apartment apartment)
		{
			return AddApartment(apartment, RoleInApartment.OWNER);
		}

		private async Task AddApartment(Apartment apartment, RoleInApartment roleInApartment)
		{
			await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
			{
				// On failure, the response's Result is used as the resource key for the alert
				// text.
				var response = await _userApartmentsService.AddApartment(apartment.Id, roleInApartment);
				if (!response.OperationSucceeded)
				{
					await AsyncAlertFromResources(response.Result, "");
					return;
				}

				// System navigation starts push registration in the background, logs the
				// add-property event and opens the main screen; otherwise this screen simply
				// closes.
				if (AddPropertyNavigationType == AddPropertyNavigationType.System)
				{
					RegisterForNotifications();
					AnalyticsService.AddEvent(AnalyticsEvent.AddProperty);
					await NavigationService.Navigate<MainViewModel>();
				}
				else
				{
					await NavigationService.Close(this);
				}
			});
		}

		protected override async Task ReloadData()
		{
			IsLoading = true;
			// A reload reruns the current query rather than the unfiltered fill.
			await Search(SearchQuery);
			IsLoading = false;
		}

		protected override async Task FillItemsSourceTask()
		{
			await Blocker.WaitAsync().ConfigureAwait(false);
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				CurrentPage = 0;

				// The initial fill ignores any query and always asks for page 0 with 20 items.
				var apartmentsResponse = await _propertyApplyApiService.SearchApartments(null, _searchedAssociation.AssociationId, _searchedAssociation.BuildingId,
					page: 0, count: 20);
				if (!apartmentsResponse.OperationSucceeded)
				{
					// Unlike Search, a failed fill shows the no-connection view even if items are
					// already listed.
					EmptyData.State = EmptyViewState.NoInternetConnection;
					return;
				}

				if (apartmentsResponse.Result.Content.Count == 0)
				{
					EmptyData.State = EmptyViewState.EmptyList;
				}
				else
				{
					EmptyData.State = EmptyViewState.None;
				}

				CurrentPage++;
				// The result replaces the collection even when it is empty, and CurrentPage is now
				// 1 for the next LoadMore.
				ItemsSource = new MvxObservableCollection<Apartment>(apartmentsResponse.Result.Content);
				// With CurrentLimit 20, a 20-item page keeps CanLoadMore true, while 12 items end
				// paging.
				CanLoadMore = apartmentsResponse.Result.Content.Count >= CurrentLimit;
			});
			Blocker.Release();
		}

		private async Task Search(string query)
		{
			await Blocker.WaitAsync().ConfigureAwait(false);
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				CurrentPage = 0;

				var apartmentsResponse =
					await _propertyApplyApiService.SearchApartments(query, _searchedAssociation.AssociationId, _searchedAssociation.BuildingId, page: 0, count: 20);
				if (!apartmentsResponse.OperationSucceeded)
				{
					// A failed search keeps the previous results on screen and flags no connection
					// only when nothing is shown.
					if (ItemsSource is null || ItemsSource.Count == 0)
					{
						EmptyData.State = EmptyViewState.NoInternetConnection;
					}
					return;
				}

				if (apartmentsResponse.Result.Content.Count == 0)
				{
					// An empty result clears the shown list, and an empty new collection then
					// replaces it below.
					ItemsSource?.Clear();
					EmptyData.State = EmptyViewState.EmptyList;
				}
				else
				{
					EmptyData.State = EmptyViewState.None;
				}

				CurrentPage++;
				ItemsSource = new MvxObservableCollection<Apartment>(apartmentsResponse.Result.Content);
				CanLoadMore = apartmentsResponse.Result.Content.Count >= CurrentLimit;
			});
			Blocker.Release();
		}

		protected override async Task LoadMore()
		{
			await Blocker.WaitAsync().ConfigureAwait(false);
			IsMoreLoading = true;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				if (!CanLoadMore)
					return;

				// Uses the current SearchQuery, so appended pages match the filtered list; the
				// page index equals the number of pages already loaded.
				var apartmentsResponse =
					await _propertyApplyApiService.SearchApartments(SearchQuery, _searchedAssociation.AssociationId, _searchedAssociation.BuildingId, page: CurrentPage,
						count: CurrentLimit);
				// On failure CurrentPage stays put, so the next scroll retries the same page.
				if (!apartmentsResponse.OperationSucceeded)
				{
					return;
				}

				CurrentPage++;

				ManagedItemsSource.AddRange(apartmentsResponse.Result.Content);
				CanLoadMore = apartmentsResponse.Result.Content.Count >= CurrentLimit;
			});
			IsMoreLoading = false;
			Blocker.Release();
		}

		/// <summary>
		/// Goes through the SearchQuery setter, so clearing also runs a new search with an empty
		/// query.
		/// </summary>
		private void ClearSearch() => SearchQuery = string.Empty;

		private async void RegisterForNotifications()
		{
			// Resolves the push service from the IoC container at call time and runs the
			// registration on the thread pool; AddApartment does not wait for it.
			await Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());
		}

		#endregion
	}
}
