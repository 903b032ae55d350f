/*
 * Shows a paged list of the users who liked one publication and opens a tapped user's profile.
 * Prepare stores the publication id that every request sends, so it must run before any load.
 * FillItemsSourceTask fetches the first page and replaces the list, and LoadMore appends later
 * pages; both wait on the shared Blocker gate, so they never overlap, and they share the
 * CurrentPage and CanLoadMore paging state. OpenProfileCommand goes straight to the signed-in
 * user's own profile, or fetches another user's profile before navigating.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.ViewModels.Publications
{
    /// <summary>
    /// Publication liked users view model.
    /// </summary>
    public class PublicationLikedUsersViewModel : BaseListViewModel
    {
        #region -- Private helpers --

        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IUserFetchService _userFetchService;
        private readonly IProfileService _profileService;

        /// <summary>
        /// Yields null unless ItemsSource holds this exact collection type; LoadMore's AddRange
        /// relies on FillItemsSourceTask having created it.
        /// </summary>
        private MvxObservableCollection<PublicationLikedUserPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<PublicationLikedUserPOCO>;
        private string _publicationId;

        #endregion

        #region -- Public properties --

        public override string Title => GetText("Publications.LikedUsers.Title");
        public ICommand OpenProfileCommand { get; }

        #endregion

        #region -- Constructor --

        public PublicationLikedUsersViewModel(
            IPublicationsApiService publicationsApiService,
            IUserFetchService userFetchService,
            IProfileService profileService,
            ICommonEmptyInfoService commonEmptyInfoService)
        {
            _publicationsApiService = publicationsApiService;
            _userFetchService = userFetchService;
            _profileService = profileService;

            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<PublicationLikedUserPOCO>(OpenProfile);

            // Starts the empty view for this screen; its State is switched by each first-page
            // load.
            EmptyData = new EmptyData(InternetEmptyViewType.PublicationLikedUsers,
            commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.PublicationLikedUsers));
        }

        #endregion

        #region -- Overrided methods --

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            _publicationId = parameter.Deserialize<string>();
        }

        protected override Task ReloadData() => Initialize();

        protected override async Task FillItemsSourceTask()
        {
            // Holding Blocker until the end keeps a reload and a LoadMore from changing
            // CurrentPage or the list at the same time.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var apiResult = await _publicationsApiService.GetPublicationLikedUsers(_publicationId, 0, CurrentLimit);

                // On failure, an error state is shown only when nothing is listed yet; items
                // already loaded stay visible.
                if (!apiResult.OperationSucceeded)
                {
                    //if ItemsSource is empty, so show empty view 
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (apiResult.ErrorKey == AppSettings.ServiceUnavailableError)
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

                // A reload always restarts paging from page 0.
                CurrentPage = 0;

                // A successful but empty answer clears any earlier items and shows the empty-list
                // state.
                if (apiResult.Result is null || apiResult.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                EmptyData.State = EmptyViewState.None;

                // A new collection replaces the old one instead of clearing and refilling it.
                ItemsSource = new MvxObservableCollection<PublicationLikedUserPOCO>(apiResult.Result.Content.Select((x) => new PublicationLikedUserPOCO(x)));
                // After the first page CurrentPage is 1, so the next LoadMore requests (id, 1,
                // CurrentLimit) after this request's (id, 0, CurrentLimit).
                CurrentPage++;

                // A full page implies more may follow: with CurrentLimit 20, 20 items keep
                // CanLoadMore true, while 13 items end paging.
                CanLoadMore = apiResult.Result.Content.Count >= CurrentLimit;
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
                // Checked after Blocker is taken, so the value set by a load that just finished is
                // seen.
                if (!CanLoadMore)
                {
                    return;
                }

                var apiResult = await _publicationsApiService.GetPublicationLikedUsers(_publicationId, CurrentPage, CurrentLimit);

                // A failed or empty page leaves CurrentPage and CanLoadMore unchanged, so the next
                // LoadMore asks for the same page again.
                if (!apiResult.OperationSucceeded)
                {
                    return;
                }

                if (apiResult.Result is null || apiResult.Result.Content.Count == 0)
                {
                    return;
                }

                // The page counter moves on only once a non-empty page has arrived.
                CurrentPage++;
                ManagedItemsSource.AddRange(apiResult.Result.Content.Select((x) => new PublicationLikedUserPOCO(x)));

                CanLoadMore = apiResult.Result.Content.Count >= CurrentLimit;
            });
            IsMoreLoading = false;
            
            Blocker.Release();
        }


        #endregion

        #region -- Private helpers --

        private async Task OpenProfile(PublicationLikedUserPOCO member)
        {
            // A null member or one without an id is ignored.
            if (string.IsNullOrEmpty(member?.Id))
            {
                return;
            }

            var currentProfile = _profileService.Profile;

            // The signed-in user's own profile comes from the locally held profile, with no fetch.
            if (currentProfile != null && currentProfile.Id == member.Id)
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(currentProfile.ToUserParameter()));
                return;
            }

            // Other users are fetched by a one-id list, and the first returned profile is passed
            // on.
            var result = await _userFetchService.FetchProfilesAsync(new System.Collections.Generic.List<string> { member.Id });

            if (!result.OperationSucceeded)
            {
                // On a failed fetch the user gets an alert and no navigation happens.
                await AsyncAlertFromResources("CouldntGetUserProfile");
                return;
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(
                new UserProfileViewModelParameter(result.Result.FirstOrDefault())));
        }
        #endregion
    }
}
