/*
 * Loads the application's version history into a list and opens a version detail screen when an
 * item is selected. FillItemsSourceTask takes the base class's Blocker, so only one load runs at a
 * time. It fetches the whole history in one call and replaces ItemsSource with the mapped items.
 * It also sets the empty-view state from the result. Reload and sync both go back through
 * Initialize.
 */
using VALBETRA.Core.ViewModels.Abstract;
using System;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation
{
    public class VersionHistoryViewModel : BaseListViewModel
    {
        #region Services

        private readonly INotificationsApiService _notificationsApiService;
        #endregion


        public VersionHistoryViewModel(INotificationsApiService notificationsApiService)
        {
            _notificationsApiService = notificationsApiService;

            // The empty view is set up for the notifications type, and its State is changed by
            // each load.
            EmptyData = new EmptyData(InternetEmptyViewType.Notifications);
        }


        #region Methods

        protected override async Task FillItemsSourceTask()
        {
            // Waiting on Blocker keeps overlapping reloads from writing ItemsSource and EmptyData
            // at the same time. IsLoading is cleared and Blocker released only after the wrapped
            // call returns.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var response =
                    await _notificationsApiService.GetVersionHistory();

                if (!response.OperationSucceeded)
                {
                    // A failed request changes the empty view only when nothing is shown yet.
                    // Already loaded items stay on screen. The ServiceUnavailable error key gets
                    // its own state, and any other error is shown as no internet connection.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (response.ErrorKey == AppSettings.ServiceUnavailableError)
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        else
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // An empty result clears the old items and shows the empty-list state, while any
                // result with items hides the empty view.
                if (response.Result.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                    EmptyData.State = EmptyViewState.None;

                CurrentPage++;
                // The full result replaces the list rather than being appended, even though
                // CurrentPage is advanced on each successful load.
                ItemsSource = response.Result.Select(x => new VersionHistoryPOCO(x)).ToList();
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task ReloadData()
        {
            await Initialize();
        }

        protected override async Task SyncData()
        {
            await Initialize();
        }

        protected override async Task SelectionChanged(object item)
        {
            // Selections that are not version history items are ignored. For example, a null
            // selection does nothing.
            if (item is not VersionHistoryPOCO vhpoco)
                return;

            await NavigationService.Navigate<Notifications.VersionViewModel, ViewModelParameter>(new(new VersionViewModelParameter { Version = vhpoco.VersionNumber }));
        }

        #endregion
    }
}
