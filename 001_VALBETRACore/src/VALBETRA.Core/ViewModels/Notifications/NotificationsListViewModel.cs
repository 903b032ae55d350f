/*
 * Shows the paged notification list and keeps it in step with the server and with live hub events.
 * The list starts from the notifications cached in the storage service. It is then replaced or
 * merged by `InitNotifications`, extended page by page by `LoadMore`, and patched by the hub
 * handlers for change, delete, status, sync, profile and loading state. `Blocker` is awaited and
 * released around the initial fetch, load-more and refresh, so these steps do not interleave their
 * reads and writes of `CurrentPage` and the collection. `OnDestroy` must run to detach every hub
 * handler added in the constructor.
 */
namespace VALBETRA.Core.ViewModels.Notifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Common.Collections;
    using Common.Enums;
    using Common.Extensions;
    using Common.Models;
    using Newtonsoft.Json;
    using Units.Notifications.Comparers;
    using Units.Notifications.Enums;
    using Units.Notifications.Models;
    using Units.Notifications.Models.Messages;
    using Units.Notifications.Services.Interfaces;
    using Units.ProfileInformation.Interfaces;
    using ViewModels.Abstract;

    public class NotificationsListViewModel : BaseListViewModel
    {
        private readonly INotificationOperationService _notificationOperationService;
        private readonly INotificationStorageService _notificationStorageService;
        private readonly INotificationNavigationService _notificationNavigationService;
        private readonly ICommonEmptyInfoService _commonEmptyInfoService;

        /// <summary>
        /// Backs `LoadingState`, which changes only through hub events whose view type is
        /// `Notifications`.
        /// </summary>
        private LoadingState _loadingState;

        public NotificationsListViewModel(INotificationOperationService notificationOperationService,
            INotificationStorageService notificationStorageService, INotificationNavigationService notificationNavigationService,
            ICommonEmptyInfoService commonEmptyInfoService)
        {
            _notificationOperationService = notificationOperationService;
            _notificationStorageService = notificationStorageService;
            _notificationNavigationService = notificationNavigationService;
            _commonEmptyInfoService = commonEmptyInfoService;

            // A menu request sent through the messenger opens the same menu screen as
            // `OpenMenuCommand`.
            Subscriptions.Add(Messenger.Subscribe<OpenMenuNotificationMessage>(async msg => await OpenMenu(msg.Notification)));

            // Seeds the list from the cached notifications, so items can appear before any server
            // call. The comparer decides how later ranges are merged into the list.
            ItemsSource = new RangedCollection<NotificationPOCO, Notification>(_notificationStorageService.Notifications, NotificationsComparer.Instance);
            // Lets the first load-more attempt reach the server; each successful fetch recomputes
            // this flag.
            CanLoadMore = true;

            // The hub keeps a reference to each of these handlers until `OnDestroy` removes it.
            NotificationHubService.OnNotificationChanged += UpdateNotification;
            NotificationHubService.OnNotificationDeleted += NotificationDeleted;
            NotificationHubService.OnUpdateNotificationStatus += UpdateNotificationStatus;
            NotificationHubService.OnProfileChanged += ProfileChanged;
            NotificationHubService.OnNotificationsSynced += NotificationsSynced;
            NotificationHubService.OnLoadingStateChanged += LoadingStateChanged;

            OpenMenuCommand = ServerCommandWrapperService.GetParallelCommand<NotificationPOCO>(OpenMenu);

            // `ReadAll` is wrapped together with its confirmation prompt and its error callback.
            ReadAllCommand = ServerCommandWrapperService.GetWithBusyCommand(ReadAll, ReadAllConfirm, ReadAllError);

            EmptyData = new EmptyData(InternetEmptyViewType.Notifications, _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Notifications));
        }

        public LoadingState LoadingState
        {
            get => _loadingState;
            set => SetProperty(ref _loadingState, value);
        }

        public override string Title
        {
            get => GetText("NotificationsListScreenTitle");
        }

        public RangedCollection<NotificationPOCO, Notification> ManagedItemsSource
        {
            // Casts the base `ItemsSource`. The cast holds because every assignment in this class
            // stores a `RangedCollection` of these types.
            get => (RangedCollection<NotificationPOCO, Notification>) ItemsSource;
        }

        public ICommand OpenMenuCommand { get; set; }

        public ICommand ReadAllCommand { get; set; }

        public void ReadNotifications()
        {
            // Only clears the "new notifications" flag in storage. It does not change the status
            // of any item.
            _notificationStorageService.HasNewNotifications = false;
        }

        private async Task InitNotifications()
        {
            // The whole fetch runs while holding `Blocker`, so it cannot overlap `LoadMore` or
            // `RefreshNotifications`.
            await Blocker.WaitAsync().ConfigureAwait(false);
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Resets paging before fetching the first page. After a success the counter
                // becomes 1, and the next `LoadMore` asks for page 1.
                CurrentPage = 0;
                TryResult<List<Notification>> result = await _notificationOperationService.GetNotifications();

                if (!result.OperationSucceeded)
                {
                    // A failed fetch shows the no-connection state only when nothing is listed;
                    // otherwise the stale list stays visible.
                    if (ManagedItemsSource == null || ManagedItemsSource.Count == 0)
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                if (result.Result.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }


                CurrentPage++;
                await UpdateItems(result.Result);
                // A full page means more may exist. For example, with a limit of 20, receiving 20
                // keeps paging on, while receiving 12 stops it.
                CanLoadMore = (result.Result.Count >= CurrentLimit);
            });

            Blocker.Release();
        }

        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            // `IsMoreLoading` is set around the whole attempt, including an early return when
            // paging is already exhausted.
            IsMoreLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // `CanLoadMore` is checked after acquiring `Blocker`, so it sees the value left by
                // any fetch that just finished.
                if (!CanLoadMore)
                {
                    return;
                }

                // Requests the page at `CurrentPage`, then merges the result into the existing
                // items rather than replacing them.
                TryResult<List<Notification>> result = await _notificationOperationService.GetNotificationsWithPage(CurrentPage, CurrentLimit);

                if (!result.OperationSucceeded)
                {
                    return;
                }


                CurrentPage++;
                await ManagedItemsSource.HandleRange(result.Result);
                CanLoadMore = (result.Result.Count >= CurrentLimit);
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        protected override async Task SelectionChanged(object item)
        {
            // Ignores selections that are not notification items, including null.
            if (!(item is NotificationPOCO selectedNotification))
            {
                return;
            }

            await ActionNotification(selectedNotification);
        }

        protected override async Task ReloadData()
        {
            IsLoading = true;
            await InitNotifications();
            IsLoading = false;
        }

        private async void NotificationsSynced(object sender, List<Notification> notifications)
        {
            // Handles a list pushed by the hub like a fetched first page, except that
            // `CurrentPage` is only incremented and is not reset first.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (notifications.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }


                CurrentPage++;
                await UpdateItems(notifications);
                CanLoadMore = (notifications.Count >= CurrentLimit);
            });
        }

        private void LoadingStateChanged(object sender, LoadingStateData loadingStateData)
        {
            // The hub reports loading for several views; only the `Notifications` view type
            // updates this screen.
            if (loadingStateData.ViewType != LoadingViewType.Notifications)
            {
                return;
            }

            LoadingState = loadingStateData.State;
        }

        private void ProfileChanged(object sender, EventArgs e)
        {
            // Empty-state info is fetched only once; later profile changes leave existing info
            // alone.
            if (EmptyData.Info != null)
            {
                return;
            }
            EmptyData.Info = _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Notifications);
            // Assigns the unchanged state again so its setter runs once more after `Info` has been
            // filled in.
            EmptyData.State = EmptyData.State;
        }

        private async void NotificationDeleted(object sender, string notificationId)
        {
            // Empty or unknown ids are ignored, so a delete for an item not in the list has no
            // effect.
            if (string.IsNullOrEmpty(notificationId))
            {
                return;
            }

            NotificationPOCO notificationPoco = ManagedItemsSource.FirstOrDefault(x => x.Id == notificationId);
            if (notificationPoco == null)
            {
                return;
            }

            // The position is captured before removal, so the refresh targets the page that held
            // the deleted item.
            int removedIndex = ManagedItemsSource.IndexOf(notificationPoco);

            ManagedItemsSource.Remove(notificationPoco);

            if (ManagedItemsSource.Count == 0)
            {
                EmptyData.State = EmptyViewState.EmptyList;
            }

            await RefreshNotifications(removedIndex);
        }

        private void UpdateNotificationStatus(object sender, UpdateNotificationStatus notificationStatus)
        {
            // The null-conditional check also covers a null status object.
            if (string.IsNullOrEmpty(notificationStatus?.NotificationId))
            {
                return;
            }

            NotificationPOCO notificationPoco = ManagedItemsSource.FirstOrDefault(x => x.Id == notificationStatus.NotificationId);
            if (notificationPoco == null)
            {
                return;
            }

            // Only the status of the matching item changes; no server call or refresh follows.
            notificationPoco.Status = notificationStatus.Status;
        }

        private async void UpdateNotification(object sender, Notification notification)
        {
            if (notification == null)
            {
                return;
            }

            // Merges the single changed notification, then clears the empty state because the list
            // now has at least this item.
            await ManagedItemsSource.HandleRange(new[] {notification});
            EmptyData.State = EmptyViewState.None;

            NotificationPOCO notificationPoco = ManagedItemsSource.FirstOrDefault(x => x.Id == notification.Id);
            if (notificationPoco == null)
            {
                return;
            }

            int updatedIndex = ManagedItemsSource.IndexOf(notificationPoco);

            // Refetches the page around the updated item's position.
            await RefreshNotifications(updatedIndex);
        }

        /// <summary>
        /// Refetches the page that contains a given list position and merges it into the items.
        /// Positions up to `CurrentLimit` use the first-page call; a larger position p uses page p
        /// / `CurrentLimit`. For example, with a limit of 20, position 45 requests page 2.
        /// </summary>
        private async Task RefreshNotifications(int refreshedItemPosition)
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                TryResult<List<Notification>> result;
                if (refreshedItemPosition <= CurrentLimit)
                {
                    result = await _notificationOperationService.GetNotifications();
                }
                else
                {
                    result = await _notificationOperationService.GetNotificationsWithPage((int) (refreshedItemPosition / CurrentLimit), CurrentLimit);
                }


                if (!result.OperationSucceeded)
                {
                    if (ManagedItemsSource == null || ManagedItemsSource.Count == 0)
                    {
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // Merges rather than replaces, so items outside the fetched page stay in the list.
                await ManagedItemsSource.HandleRange(result.Result);
            });

            Blocker.Release();
        }

        /// <summary>
        /// Installs a fetched first page. If the ids of the first `CurrentLimit` listed items match
        /// the new ids in any order, the new data is merged and items beyond the first page are
        /// kept. Otherwise the whole collection is replaced by the new items only. For example,
        /// with 25 listed and the same 20 ids fetched, all 25 remain.
        /// </summary>
        private async Task UpdateItems(IEnumerable<Notification> newItems)
        {
            if (ManagedItemsSource == null)
            {
                ItemsSource = new RangedCollection<NotificationPOCO, Notification>(newItems, NotificationsComparer.Instance);
                return;
            }

            if (ManagedItemsSource.Take(CurrentLimit)
                .Select(x => x.Id)
                .UnorderedEqual(newItems.Select(x => x.Id)))
            {
                await ManagedItemsSource.HandleRange(newItems);
            }
            else
            {
                ItemsSource = new RangedCollection<NotificationPOCO, Notification>(newItems, NotificationsComparer.Instance);
            }
        }

        private async void ReadNotification(NotificationPOCO notification)
        {
            // Notifications already marked `READ` make no server call. For other notifications,
            // the local new-items flag is cleared before the server is told.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (notification.Status == NotificationStatus.READ)
                {
                    return;
                }

                ReadNotifications();
                await _notificationOperationService.ReadNotification(notification.Id);
            });
        }

        /// <summary>
        /// Marks the notification read without awaiting that call, then chooses a path. With no
        /// action, the menu opens. With an action that needs no data, navigation happens directly.
        /// Otherwise data is fetched behind a busy wrapper, and on failure the returned string is
        /// shown as an alert resource key.
        /// </summary>
        private async Task ActionNotification(NotificationPOCO notification)
        {
            ReadNotification(notification);

            if (!_notificationNavigationService.NotificationHaveAction(notification))
            {
                await OpenMenu(notification);
                return;
            }

            if (!_notificationNavigationService.NotificationNeedFetch(notification))
            {
                await _notificationNavigationService.NavigateFromNotification(notification);
                return;
            }

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                TryResult<string>
                    result = await _notificationNavigationService.FetchDataAndNavigateFromNotification(notification);
                if (result.OperationSucceeded)
                {
                    return;
                }

                await AsyncAlertFromResources(result.Result);
            });
        }

        private async Task OpenMenu(NotificationPOCO notification)
        {
            await NavigationService.Navigate<NotificationMenuViewModel, ViewModelParameter>(new ViewModelParameter(notification));
        }

        private async Task<bool> ReadAll()
        {
            // Local statuses change only after the server reports success; a false result leaves
            // the list untouched.
            bool result = await _notificationOperationService.ReadAllNotifications();
            if (!result)
            {
                return false;
            }

            if (ItemsSource == null || ItemsSource.Count == 0)
            {
                return true;
            }

            // Every listed item is set to `READ` locally instead of reloading the list from the
            // server.
            foreach (NotificationPOCO notification in ManagedItemsSource)
            {
                notification.Status = NotificationStatus.READ;
            }

            ReadNotifications();

            return true;
        }

        private async Task<bool> ReadAllConfirm()
        {
            // The return value decides whether `ReadAll` runs.
            return await UserInteractionService.ConfirmAsync(GetText("Notifications.ReadAll.Confirm"),
                okButton: GetText("YesString"), cancelButton: GetText("CancelString"));
        }

        private async Task ReadAllError()
        {
            await AsyncAlertFromResources("CouldntReadNotifications");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches each handler attached in the constructor, so the hub stops calling into
            // this view model.
            NotificationHubService.OnNotificationChanged -= UpdateNotification;
            NotificationHubService.OnNotificationDeleted -= NotificationDeleted;
            NotificationHubService.OnUpdateNotificationStatus -= UpdateNotificationStatus;
            NotificationHubService.OnProfileChanged -= ProfileChanged;
            NotificationHubService.OnNotificationsSynced -= NotificationsSynced;
            NotificationHubService.OnLoadingStateChanged -= LoadingStateChanged;
        }
    }
}
