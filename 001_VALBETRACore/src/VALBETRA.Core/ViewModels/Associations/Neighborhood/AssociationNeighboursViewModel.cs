/*
 * Lists the neighbours of an active association as a paged, searchable list that can be sorted and
 * narrowed by building, section and floor. Prepare stores the association and the empty-state
 * info. Every filter, sort or search change funnels into FillItemsSourceTask, which loads the
 * building tree through InitSections and then requests the first page; LoadMore appends later
 * pages. Both loaders wait on the shared Blocker before touching the list. Search text is
 * debounced by Search, and tapping a neighbour opens a user profile screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Models;
using VALBETRA.Core.Units.Users.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Neighborhood
{
    public class AssociationNeighboursViewModel : BaseListViewModel
    {
        private readonly IProfileService _profileService;
        private readonly INeighboursApiService _neighboursApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        
        /// <summary>
        /// This is set only when the parameter marks the association as active. While it is null,
        /// no buildings are loaded and FillItemsSourceTask shows the empty list without sending a
        /// request.
        /// </summary>
        private Association _association;

        /// <summary>
        /// Search replaces this on every call after cancelling the previous one, so only the latest
        /// query outlives the debounce delay.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public AssociationNeighboursViewModel(
            IProfileService profileService,
            INeighboursApiService neighboursApiService,
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _profileService = profileService;
            _neighboursApiService = neighboursApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
            SectionSelectedCommand = new MvxAsyncCommand<SectionPOCO>(SectionSelected);
            FloorSelectedCommand = new MvxAsyncCommand<FloorPOCO>(FloorSelected);
            BuildingSelectedCommand = new MvxAsyncCommand<BuildingPOCO>(BuildingSelected);
            SortTypeChangedCommand = new MvxAsyncCommand<NeighborSortType>(SortTypeChanged);
            SearchToggleCommand = ServerCommandWrapperService.GetParallelCommand(SearchToggle);
            FilterToggleCommand = ServerCommandWrapperService.GetParallelCommand(FilterToggle);
        }

        public override string Title => GetText("NeighborhoodString");
        public string SearchHint => GetText("NeighbourSearchString");

        private bool _canSelectBuilding;

        public bool CanSelectBuilding
        {
            get => _canSelectBuilding;
            set => SetProperty(ref _canSelectBuilding, value);
        }

        /// <summary>
        /// InitSections fills this list; once it is non-null, InitSections stops asking the server.
        /// A failed load leaves it null, so the next reload tries again.
        /// </summary>
        private List<BuildingPOCO> _buildings;

        public List<BuildingPOCO> Buildings
        {
            get => _buildings;
            set => SetProperty(ref _buildings, value);
        }

        /// <summary>
        /// This is the current building filter. Its SelectedSection, and that section's
        /// SelectedFloor, carry the deeper filters sent to SearchNeighbours.
        /// </summary>
        private BuildingPOCO _selectedBuilding;

        public BuildingPOCO SelectedBuilding
        {
            get => _selectedBuilding;
            set => SetProperty(ref _selectedBuilding, value);
        }

        /// <summary>
        /// LoadMore uses this typed view of ItemsSource to append rows. It is null when ItemsSource
        /// holds any other collection type.
        /// </summary>
        public MvxObservableCollection<UserPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<UserPOCO>;

        private string _searchQuery;
        
        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                // The SetProperty result is discarded, so Search runs on every assignment, even
                // when the text is unchanged. This includes the reset to an empty string in
                // SearchToggle.
                _ = SetProperty(ref _searchQuery, value);
                Search();
            }
        }

        /// <summary>
        /// Debounces typing: each call cancels the previous call's pending wait and starts a new
        /// 400 ms delay before reloading. For example, typing "a" and then "b" within 400 ms
        /// cancels the first wait, so only one reload runs, for "ab". The cancellation thrown by
        /// Task.Delay ends up in the catch below, together with any exception from the reload.
        /// </summary>
        private async void Search()
        {
            try
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();
                await Task.Run(async () =>
                {
                    await Task.Delay(400, _cancellationTokenSource.Token);
                    Console.WriteLine("..................................................................");
                    Console.WriteLine($"!!!!!!!!!!!!!! Search query: {SearchQuery}!!!!!!!!!!!!!!!!!!!");
                    Console.WriteLine("==============================================================");
                    await FillItemsSourceTask();
                }, _cancellationTokenSource.Token);
            }
            catch (Exception)
            {
                // Ignored
            }
        }

        private bool _isSearchOpened;

        public bool IsSearchOpened
        {
            get => _isSearchOpened;
            set => SetProperty(ref _isSearchOpened, value);
        }

        private bool _isFilterOpened;

        public bool IsFilterOpened
        {
            get => _isFilterOpened;
            set => SetProperty(ref _isFilterOpened, value);
        }

        private bool _isFilterEnabled;

        public bool IsFilterEnabled
        {
            get => _isFilterEnabled;
            set => SetProperty(ref _isFilterEnabled, value);
        }

        private bool _isLoaded;

        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        private NeighborSortType _sortType;
        public NeighborSortType SortType
        { 
            get => _sortType; 
            set =>  SetProperty(ref _sortType, value);  
        }


        public ICommand FloorSelectedCommand { get; }
        public ICommand SectionSelectedCommand { get; }
        public ICommand BuildingSelectedCommand { get; }
        public ICommand SearchToggleCommand { get; }
        public ICommand FilterToggleCommand { get; }
        public ICommand SortTypeChangedCommand { get; }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var data = parameter.Deserialize<AssociationParameter>();
            var association = data.Association;
            // A non-active association is not kept, but its Id is still used to choose the
            // empty-state text.
            if (data.IsActiveAssociation)
            {
                _association = association;
            }
            EmptyData = new EmptyData(
                InternetEmptyViewType.Neighbors,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id, AssociationInfoType.Neighborhood));
        }

        /// <summary>
        /// Returns early when there is no active association, when a building is already chosen, or
        /// when buildings are already loaded. A failed or empty response hides the building picker.
        /// A single building is selected automatically and the picker stays hidden. Two or more
        /// buildings leave the choice to the user.
        /// </summary>
        private async Task InitSections()
        {
            if (_association == null || SelectedBuilding != null)
            {
                return;
            }

            if (Buildings != null)
            {
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result = await _neighboursApiService.GetBuildingSections(_association.Id);

                if (!result.OperationSucceeded || result.Result == null || result.Result.Count == 0)
                {
                    CanSelectBuilding = false;
                    return;
                }
                Buildings = result.Result.Select(x => new BuildingPOCO(x)).ToList();
                
                if (Buildings.Count == 1)
                {
                    CanSelectBuilding = false;
                    SelectedBuilding = Buildings.FirstOrDefault();
                }
                else
                {
                    CanSelectBuilding = true;
                }
            });
        }

        /// <summary>
        /// Toggles the building filter. With nothing selected, the tapped building becomes the
        /// filter. Tapping the selected building again clears the filter. Tapping a different
        /// building moves the selection and clears the old IsSelected flag first. Every path
        /// reloads the first page.
        /// </summary>
        private async Task BuildingSelected(BuildingPOCO item)
        {
            if (SelectedBuilding == null)
            {
                item.IsSelected = true;
                SelectedBuilding = item;
                await FillItemsSourceTask();
                return;
            }
            
            if (item.IsSelected)
            {
                item.IsSelected = !item.IsSelected;
                SelectedBuilding = null;
            }
            else
            {
                SelectedBuilding.IsSelected = false;
                SelectedBuilding = item;
                item.IsSelected = true;
            }
            await FillItemsSourceTask();
        }
        
        /// <summary>
        /// The section choice is stored on the selected building, so with no building it is
        /// dropped, but the list still reloads.
        /// </summary>
        private async Task SectionSelected(SectionPOCO item)
        {
            SelectedBuilding?.SetSelectedSection(item);
            await FillItemsSourceTask();
        }

        /// <summary>
        /// The floor is stored on the selected section, so it has an effect only when both a
        /// building and a section are chosen.
        /// </summary>
        private async Task FloorSelected(FloorPOCO item)
        {
            SelectedBuilding?.SelectedSection?.SetSelectedFloor(item);
            await FillItemsSourceTask();
        }

        private async Task SortTypeChanged(NeighborSortType sortType)
        {
            SortType = sortType;
            await FillItemsSourceTask();
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync()
                .ConfigureAwait(false);

            IsLoading = true;
            // Building filters are enabled and loaded for every association type except
            // private-sector and garage cooperatives. With no association, Type is null, so this
            // branch also runs and InitSections returns at once.
            if ((_association?.Type != AssociationsType.PRIVATE_SECTOR_COOP)
                && (_association?.Type != AssociationsType.GARAGE_COOP))
            {
                IsFilterEnabled = true;
                await InitSections();
            }
            
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // The page counter is reset before the request. After a successful first page it
                // becomes 1, so LoadMore asks for page 1 next.
                CurrentPage = 0;
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                var result = await _neighboursApiService.SearchNeighbours(
                        _association.Id,
    
                        SelectedBuilding?.Id,
                        SearchQuery,
                        
                        SelectedBuilding?.SelectedSection?.Id,
                        SelectedBuilding?.SelectedSection?.SelectedFloor?.FloorNumber,
                        
                        SortType,
                        
                        0, 20);

                // On a failed request the list is cleared. The empty view shows "service
                // unavailable" only for that specific error key; any other failure is shown as no
                // internet connection.
                if (!result.OperationSucceeded)
                {
                    ItemsSource?.Clear();
                    IsLoaded = false;
                    if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                    {
                        EmptyData.State = EmptyViewState.ServiceUnavailable;
                    }
                    else
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // An empty result counts as a truly empty list only when there is no search text
                // and no filter has been chosen. That means no building while the picker is shown,
                // or no section while the picker is hidden. Any other empty result, such as a
                // typed query with no matches, is shown as an empty search.
                if (result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    if (string.IsNullOrEmpty(SearchQuery)
                        && ((SelectedBuilding == null && CanSelectBuilding)
                            || (SelectedBuilding?.SelectedSection == null && !CanSelectBuilding)))
                    {
                        IsLoaded = false;
                        EmptyData.State = EmptyViewState.EmptyList;
                    }
                    else
                    {
                        EmptyData.State = EmptyViewState.EmptySearch;
                    }
                }
                else
                {
                    IsLoaded = true;
                    EmptyData.State = EmptyViewState.None;
                }

                CurrentPage++;
                // The list is replaced rather than appended, so earlier pages and filter results
                // disappear on every reload.
                ItemsSource = new MvxObservableCollection<UserPOCO>(result.Result.Content
                    .Select(x => new UserPOCO(x)));

                // A page at least CurrentLimit long means more rows may exist; a shorter page ends
                // paging.
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
            IsLoading = false;
            _ = Blocker.Release();
        }

        /// <summary>
        /// Appends the next page with the same filters, query and sort as the first page, and waits
        /// on the same Blocker as FillItemsSourceTask. A failed request returns without advancing
        /// CurrentPage, so the next call asks for the same page again.
        /// </summary>
        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync()
                .ConfigureAwait(false);

            IsMoreLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    if (!CanLoadMore)
                    {
                        return;
                    }

                    var result = await _neighboursApiService.SearchNeighbours(
                           _association.Id,
    
                           SelectedBuilding?.Id,
                           SearchQuery,
                        
                           SelectedBuilding?.SelectedSection?.Id,
                           SelectedBuilding?.SelectedSection?.SelectedFloor?.FloorNumber,
                        
                           SortType,
                        
                           CurrentPage, CurrentLimit);

                    if (!result.OperationSucceeded)
                    {
                        return;
                    }

                    CurrentPage++;
                    ManagedItemsSource.AddRange(
                        result.Result.Content.Select(x => new UserPOCO(x)));

                    CanLoadMore = result.Result.Content.Count >= CurrentLimit;
                });

            IsMoreLoading = false;
            _ = Blocker.Release();
        }

        protected override async Task ReloadData()
            => await FillItemsSourceTask();

        /// <summary>
        /// When the tapped row is the signed-in user, the navigation parameter is built from the
        /// stored profile instead of from the list row.
        /// </summary>
        protected override async Task SelectionChanged(object item)
        {
            if (!(item is UserPOCO user))
            {
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async() =>
                {
                    var profile = _profileService.Profile;
                    if (profile != null
                        && profile.Id == user.Id)
                    {
                        await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                                new ViewModelParameter(profile.ToUserParameter()));
                    }
                    else
                    {
                        await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                                new ViewModelParameter(
                                    new UserProfileViewModelParameter(user)));
                    }
                });
        }

        /// <summary>
        /// With no search text, the button opens or closes the search box. With text, it only
        /// clears the query, and the SearchQuery setter then starts a fresh debounced reload.
        /// </summary>
        private void SearchToggle()
        {
            if (string.IsNullOrWhiteSpace(SearchQuery))
            {
                IsSearchOpened = !IsSearchOpened;
                return;
            }
            SearchQuery = "";
        }

        /// <summary>
        /// When a building is chosen, toggling the panel first clears the building flags and
        /// reloads. With several buildings the filter is dropped entirely. With exactly one
        /// building, SelectedBuilding is kept, so its section and floor filters still apply.
        /// </summary>
        private async void FilterToggle()
        {
            if (SelectedBuilding != null)
            {
                Buildings?.ForEach(x => x.IsSelected = false);
                if (Buildings.Count != 1)
                {
                    SelectedBuilding = null;
                }
                await FillItemsSourceTask();
            }
            
            IsFilterOpened = !IsFilterOpened;
        }
    }
}
