/*
 * Shows a building's characteristics as a paged list, keyed by the building id string passed to
 * Prepare. FillItemsSourceTask fetches the first page and replaces ItemsSource, and LoadMore
 * appends further pages to the same MvxObservableCollection. Both hold Blocker for their whole run
 * and share CurrentPage and CanLoadMore. The empty-state info is fixed at construction, with no
 * per-association text.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations
{
    public class InformationAssociationViewModel : BaseListViewModel
    {
        #region Fields
        private readonly IAssociationsApiService _associationsApiService;

        /// <summary>
        /// Set only in Prepare and used unchanged for every request; nothing checks it before
        /// fetching.
        /// </summary>
        private string _buildingId;
        #endregion

        #region Properties
        public MvxObservableCollection<CharacteristicInfo> ManagedItemsSource =>
            ItemsSource as MvxObservableCollection<CharacteristicInfo>;

        public override string Title => GetText("InformationHouseString");
        #endregion

        #region Constructors
        public InformationAssociationViewModel(IAssociationsApiService associationsApiService)
        {
            _associationsApiService = associationsApiService;
            // Created in the constructor rather than in Prepare, so EmptyData exists before any
            // parameter arrives.
            EmptyData =
                new EmptyData(InternetEmptyViewType.AssociationInformation, null);
        }
        #endregion

        #region Inherited
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            _buildingId = parameter.Deserialize<string>();
        }

        protected override Task ReloadData()
        {
            return FillItemsSourceTask();
        }
        
        protected override async Task SyncData()
        {
            await (FillItemsSourceTask());
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                TryApiResult<PageableResponse<CharacteristicInfo>> result =
                    await _associationsApiService.GetCharacteristics(_buildingId, 0, 20);
                if (!result.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        // With an empty list, any failure is shown as no connection; this list
                        // does not separate out a service-unavailable error.
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // Paging restarts on each successful refresh: CurrentPage is 0 here and 1 after
                // the page is stored, so LoadMore next requests page 1.
                CurrentPage = 0;

                if (result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }
                
                ItemsSource =
                    new MvxObservableCollection<CharacteristicInfo>(result.Result.Content);
                CurrentPage++;
                // Set true only when the page was full: with CurrentLimit 20, a 20-item page
                // allows another load and a 5-item page stops it.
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
                if (!CanLoadMore)
                {
                    return;
                }

                TryApiResult<PageableResponse<CharacteristicInfo>> result =
                    await _associationsApiService.GetCharacteristics(_buildingId, CurrentPage, CurrentLimit);
                if (!result.OperationSucceeded)
                {
                    // CurrentPage stays put on failure, so a later LoadMore asks for the same page
                    // again.
                    return;
                }

                CurrentPage++;
                // Items are appended in the order received, with no duplicate check.
                ManagedItemsSource.AddRange(result.Result.Content);
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
            IsMoreLoading = false;
            Blocker.Release();
        }
        #endregion
    }
}
