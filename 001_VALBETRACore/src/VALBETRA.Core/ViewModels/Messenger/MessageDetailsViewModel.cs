/*
 * Shows which members viewed a message, in pages. Prepare takes the message id, and
 * FillItemsSourceTask loads the first page and sets the empty state and the "viewed by" header.
 * LoadMore appends further pages while the last page came back full. Both loaders take the shared
 * Blocker first so they never interleave, and ReloadData simply reruns the first load. Tapping a
 * row opens that user's profile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Messenger
{
    public class MessageDetailsViewModel : BaseListViewModel
    {
        private readonly IMessagingApiService _messagingApiService;
        private readonly ICommonEmptyInfoService _commonEmptyInfoService;

        private string _messageId;
        private string _viewsInfo;

        public override string Title { get => GetText("Messenger.DetailsTitle"); }

        public MessageDetailsViewModel(IMessagingApiService messagingApiService,
            ICommonEmptyInfoService commonEmptyInfoService)
        {
            _messagingApiService = messagingApiService;
            _commonEmptyInfoService = commonEmptyInfoService;
            // The empty-view content is set up in the constructor, so it is ready before the first
            // load changes its State.
            EmptyData = new EmptyData(InternetEmptyViewType.MessageDetails, _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.MessageDetails));
        }

        public string ViewsInfo
        {
            get => _viewsInfo;
            set => SetProperty(ref _viewsInfo, value);
        }

        /// <summary>
        /// Casts the base ItemsSource. It is valid only after FillItemsSourceTask has assigned the
        /// typed collection, and LoadMore depends on that.
        /// </summary>
        public MvxObservableCollection<MessageViewedMemberPOCO> ManagedItemsSource { get => (MvxObservableCollection<MessageViewedMemberPOCO>)ItemsSource; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The navigation parameter carries the message id as a plain string.
            _messageId = parameter.Deserialize<string>();
        }
        protected override async Task FillItemsSourceTask()
        {
            // Waits on the shared Blocker so a refresh and a load-more cannot run at once. It is
            // released after the wrapper finishes.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Resets paging, fetches page 0 with 20 items, then advances CurrentPage to 1 so
                // the next LoadMore asks for page 1.
                CurrentPage = 0;
                var messageDetailsResult = await _messagingApiService.GetMessageDetails(_messageId, 0, 20);
                if (!messageDetailsResult.OperationSucceeded)
                {
                    // A failed refresh shows the no-internet state only when nothing is on screen.
                    // Otherwise the existing list is kept.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                        ViewsInfo = string.Empty;
                    }
                    return;
                }

                ItemsSource?.Clear();
                if (messageDetailsResult.Result.Members.Content.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    ViewsInfo = string.Empty;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                    // The header format receives the viewers count and the total count, in that
                    // order.
                    ViewsInfo = string.Format(GetText("Messenger.DetailsHeader"), messageDetailsResult.Result.ViewersCount, messageDetailsResult.Result.TotalCount);
                }

                CurrentPage++;
                ItemsSource = new MvxObservableCollection<MessageViewedMemberPOCO>(messageDetailsResult.Result.Members.Content.Select(x => new MessageViewedMemberPOCO(x)));
                // More pages are expected only when the page came back full, e.g. with a limit of
                // 20, 20 rows allow another request but 13 rows stop paging.
                CanLoadMore = messageDetailsResult.Result.Members.Content.Count >= CurrentLimit;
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
                // The flag is checked after the Blocker is acquired, so it reflects the most
                // recent completed load.
                if (!CanLoadMore)
                    return;

                var messageDetailsResult = await _messagingApiService.GetMessageDetails(_messageId, CurrentPage, CurrentLimit);
                // On failure CurrentPage is not advanced, so the next scroll retries the same
                // page.
                if (!messageDetailsResult.OperationSucceeded)
                    return;

                CurrentPage++;
                ManagedItemsSource.AddRange(messageDetailsResult.Result.Members.Content.Select(x => new MessageViewedMemberPOCO(x)));
                CanLoadMore = messageDetailsResult.Result.Members.Content.Count >= CurrentLimit;
            });
            IsMoreLoading = false;
            Blocker.Release();
        }

        protected override Task ReloadData()
        {
            return FillItemsSourceTask();
        }

        protected override async Task SelectionChanged(object item)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(new UserProfileViewModelParameter(item as UserPOCO)));
            });
        }
    }
}
