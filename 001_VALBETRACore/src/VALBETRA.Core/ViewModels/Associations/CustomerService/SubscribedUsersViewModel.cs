/*
 * Shows the users subscribed to one customer-service task as a paged list, with a command that
 * opens a tapped user's profile. Prepare stores the task id. FillItemsSourceTask fetches page 0
 * and replaces the list, and LoadMore appends later pages. Both take Blocker before touching
 * CurrentPage and CanLoadMore, release it afterwards, and run their request through
 * ServerCommandWrapperService. EmptyData.State tells the view whether to show the no-connection
 * view, the empty-list view or the items, and OpenProfile opens the signed-in user's own profile
 * directly but fetches any other user's profile first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    public class SubscribedUsersViewModel : BaseListViewModel
    {
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly IUserFetchService _userFetchService;
        private readonly IProfileService _profileService;
        public override string Title => GetText("CustomerService.AddTask.SubscribedUsersTitle");

        public SubscribedUsersViewModel(ICustomerServiceApiService customerServiceApiService,
            IUserFetchService userFetchService, IProfileService profileService)
        {
            _customerServiceApiService = customerServiceApiService;
            _userFetchService = userFetchService;
            _profileService = profileService;

            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<SubscribedUserPOCO>(OpenProfile);
            EmptyData = new EmptyData(InternetEmptyViewType.CustomerServiceSubscribedUsers);
        }

        /// <summary>
        /// Typed view of ItemsSource, which yields null while ItemsSource is null or holds another
        /// collection type.
        /// </summary>
        public MvxObservableCollection<SubscribedUserPOCO> ManagedItemsSource =>
            ItemsSource as MvxObservableCollection<SubscribedUserPOCO>;

        public ICommand OpenProfileCommand { get; }

        private string _taskId;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The navigation parameter carries the task id as a string, and every request below
            // sends it.
            _taskId = parameter.Deserialize<string>();
        }

        protected override Task ReloadData() => FillItemsSourceTask();

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result = await _customerServiceApiService.GetSubscribedUsers(_taskId, 0, CurrentLimit);

                // A failed request keeps whatever is already shown; the no-connection view appears
                // only when there is nothing on screen.
                if (!result.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }
                    return;
                }

                CurrentPage = 0;

                // An empty answer clears the list and shows the empty view; CurrentPage stays 0
                // and CanLoadMore keeps its previous value.
                if (result.Result == null || result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                EmptyData.State = EmptyViewState.None;
                ItemsSource = new MvxObservableCollection<SubscribedUserPOCO>(
                    result.Result.Content.Select(x => new SubscribedUserPOCO(x)));
                // With page 0 loaded, the next LoadMore asks for page 1. A full page means more
                // may follow: with CurrentLimit 20, a page of 20 items sets CanLoadMore true and a
                // page of 13 sets it false.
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
                // The flag is checked after Blocker is taken, so a LoadMore queued behind one that
                // received the final page sees the updated value.
                if (!CanLoadMore)
                {
                    return;
                }

                var result = await _customerServiceApiService.GetSubscribedUsers(_taskId, CurrentPage, CurrentLimit);

                // Failures and empty pages leave CurrentPage unchanged, so the same page is
                // requested again next time.
                if (!result.OperationSucceeded)
                {
                    return;
                }

                if (result.Result == null || result.Result.Content.Count == 0)
                {
                    return;
                }

                CurrentPage++;
                ManagedItemsSource.AddRange(result.Result.Content.Select(x => new SubscribedUserPOCO(x)));
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        private async Task OpenProfile(SubscribedUserPOCO member)
        {
            if (string.IsNullOrEmpty(member?.Id))
            {
                return;
            }

            // The signed-in user needs no fetch, because the cached profile is turned straight
            // into the navigation parameter.
            Profile profile = _profileService.Profile;

            if (profile != null && profile.Id == member.Id)
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(profile.ToUserParameter()));
                return;
            }

            // Other users are fetched by id, and the first profile in the result is passed to
            // UserViewModel.
            var result = await _userFetchService.FetchProfilesAsync(new List<string>() { member.Id });

            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources("CouldntGetUserProfile");
                return;
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(
                new UserProfileViewModelParameter(result.Result.FirstOrDefault())));
        }
    }
}
