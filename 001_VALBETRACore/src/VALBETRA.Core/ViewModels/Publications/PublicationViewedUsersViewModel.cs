/*
 * Shows the users who viewed one publication as a paged list and opens a chosen user's profile.
 * Prepare stores the publication id that every request uses. FillItemsSourceTask then loads page 0
 * into a new list, and LoadMore appends later pages while CanLoadMore is true. Both take the
 * shared Blocker while they run and update CurrentPage, CanLoadMore and the EmptyData state.
 * OpenProfileCommand passes a tapped row to OpenProfile, which navigates to the user screen with
 * either the signed-in profile or a profile fetched by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Publications
{
    public class PublicationViewedUsersViewModel : BaseListViewModel
    {
        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IUserFetchService _userFetchService;
        private readonly IProfileService _profileService;
        
        /// <summary>
        /// Set only in Prepare; a load that runs before Prepare would send a null publication id.
        /// </summary>
        private string _publicationId;
        
        public PublicationViewedUsersViewModel(IPublicationsApiService publicationsApiService,
            IUserFetchService userFetchService, IProfileService profileService, 
            ICommonEmptyInfoService commonEmptyInfoService)
        {
            _publicationsApiService = publicationsApiService;
            _userFetchService = userFetchService;
            _profileService = profileService;
            
            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<PublicationViewedUserPOCO>(OpenProfile);
            
            // The empty view is configured for this screen type, and the load methods below switch
            // its State.
            EmptyData = new EmptyData(InternetEmptyViewType.PublicationViewedUsers, commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.PublicationViewedUsers));
        }

        public override string Title => GetText("Publications.ViewedUsers.Title");
        
        /// <summary>
        /// Typed view of ItemsSource that LoadMore appends to; the as-cast yields null when
        /// ItemsSource holds another collection type or none.
        /// </summary>
        private MvxObservableCollection<PublicationViewedUserPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<PublicationViewedUserPOCO>;
        
        public ICommand OpenProfileCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The navigation parameter carries only the publication id, serialized as a string.
            _publicationId = parameter.Deserialize<string>();
        }

        protected override Task ReloadData()
        {
            return Initialize();
        }

        protected override async Task FillItemsSourceTask()
        {
            // Blocker is taken here and in LoadMore before the paging fields are touched, and it
            // is released only after IsLoading is cleared.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result =
                    await _publicationsApiService.GetPublicationViewedUsers(_publicationId, 0, CurrentLimit);

                if (!result.OperationSucceeded)
                {
                    // A failed refresh keeps any rows already shown. Only an empty list switches
                    // to an error state, chosen by whether the error key equals the
                    // service-unavailable key.
                    if (ItemsSource == null || ItemsSource.Count == 0)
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
                
                
                // The page counter is reset only after a successful response, so a failed refresh
                // leaves paging where it was.
                CurrentPage = 0;

                // An empty first page clears the old rows and shows the empty-list state;
                // CurrentPage stays 0 and CanLoadMore keeps its previous value.
                if (result.Result == null || result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                
                EmptyData.State = EmptyViewState.None;

                ItemsSource =
                    new MvxObservableCollection<PublicationViewedUserPOCO>(
                        result.Result.Content.Select(x => new PublicationViewedUserPOCO(x)));
                
                // Example with CurrentLimit 20: 20 rows come back, so CurrentPage becomes 1 and
                // CanLoadMore is true because the page was full; 12 rows would set it to false.
                CurrentPage++;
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
                // Checked after Blocker is taken, so a load-more queued behind a page-0 load sees
                // the CanLoadMore value that load left.
                if (!CanLoadMore)
                {
                    return;
                }
                
                var result =
                    await _publicationsApiService.GetPublicationViewedUsers(_publicationId, CurrentPage, CurrentLimit);

                // Failures and empty pages are dropped silently, leaving the list and CurrentPage
                // unchanged, so the next call requests the same page again.
                if (!result.OperationSucceeded)
                {
                    return;
                }
                
                
                if (result.Result == null || result.Result.Content.Count == 0)
                {
                    return;
                }
                
                CurrentPage++;
                
                ManagedItemsSource.AddRange(result.Result.Content.Select(x => new PublicationViewedUserPOCO(x)));
                // Continuing the example, a second page of 7 rows with limit 20 sets CurrentPage
                // to 2 and CanLoadMore to false, so later calls return before sending a request.
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
            IsMoreLoading = false;
            
            
            Blocker.Release();
        }
        
        private async Task OpenProfile(PublicationViewedUserPOCO member)
        {
            if (string.IsNullOrEmpty(member?.Id))
            {
                return;
            }
            
            // When the row is the signed-in user, the cached profile is used and no fetch is made.
            var profile = _profileService.Profile;
            if (profile != null && profile.Id == member.Id)
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(profile.ToUserParameter()));
                return;
            }

            // Other users are fetched by id. On failure, an alert from the resource key is shown
            // and no navigation happens.
            var result = await _userFetchService.FetchProfilesAsync(new List<string> {member.Id});
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources("CouldntGetUserProfile");
                return;
            }

            // Only the first fetched profile is passed on, and it is null if the result list is
            // empty.
            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                new ViewModelParameter(new UserProfileViewModelParameter(result.Result.FirstOrDefault())));
        }
    }
}
