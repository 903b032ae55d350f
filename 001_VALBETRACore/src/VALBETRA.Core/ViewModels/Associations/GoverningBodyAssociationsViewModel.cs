/*
 * Shows the governing-body positions of one association as a paged list, and opens a user profile
 * when a position is tapped. Prepare keeps the association only when the parameter marks it
 * active, but builds the empty-state info from its id either way. ReloadData and SyncData both
 * call FillItemsSourceTask, which fetches the first page and replaces ItemsSource with a
 * RangedCollection. LoadMore then merges further pages in through ManagedItemsSource. Both loaders
 * hold Blocker for their whole run, so a refresh and a page load never overlap, and they share
 * CurrentPage and CanLoadMore.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Comparers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Base;

namespace VALBETRA.Core.ViewModels.Associations
{
    public class GoverningBodyAssociationsViewModel : BaseListViewModel
    {
        #region Fields
        
        private readonly IAssociationsApiService _associationsApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        
        /// <summary>
        /// Stays null unless Prepare got an active association; while it is null, loading makes no
        /// request and shows the empty-list state.
        /// </summary>
        private Association _association;
        
        #endregion

        #region Properties
        
        public override string Title => GetText("GoverningBodyString");
        
        /// <summary>
        /// Typed view of ItemsSource that is null for any other collection type, so LoadMore
        /// depends on FillItemsSourceTask having stored a RangedCollection first.
        /// </summary>
        public RangedCollection<PositionPOCO, PositionInfo> ManagedItemsSource => ItemsSource as RangedCollection<PositionPOCO, PositionInfo>;
        
        #endregion

        #region Constructors
        
        public GoverningBodyAssociationsViewModel(IAssociationsApiService associationsApiService,
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _associationsApiService = associationsApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
        }
        #endregion

        #region Inherited

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<AssociationParameter>();
            var association = param.Association;
            // An inactive association is not stored, so every load ends in the empty-list state,
            // yet its id still selects the empty-state text below.
            if (param.IsActiveAssociation)
            {
                _association = association;
            }
            EmptyData =
                new EmptyData(InternetEmptyViewType.GoverningBody,
                    _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id,
                        AssociationInfoType.GoverningBody));
        }

        protected override async Task SelectionChanged(object item)
        {
            // Taps on anything other than a position are ignored.
            if (!(item is PositionPOCO position))
            {
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(position.ToUserProfileViewModelParameter()));
            });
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
            // Blocker serializes this method with LoadMore and is released only after the wrapped
            // request has completed; IsLoading brackets the same span.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                TryApiResult<PageableResponse<PositionInfo>> result =
                    await _associationsApiService.GetPositions(_association.Id, 0, 20);
                if (!result.OperationSucceeded)
                {
                    // A failed refresh keeps any rows already shown and changes the empty state
                    // only when there is nothing to show; the error key picks between the
                    // service-unavailable and no-connection views.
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

                // A successful refresh restarts paging: CurrentPage goes to 0 here and to 1 once
                // the first page is stored, so LoadMore asks for page 1 next.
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

                // The previous collection is replaced, not merged, and PositionComparer is handed
                // to the new RangedCollection that LoadMore later feeds through HandleRange.
                ItemsSource = new RangedCollection<PositionPOCO, PositionInfo>(result.Result.Content,
                    PositionComparer.Instance);
                CurrentPage++;
                // A full page means more may follow: with CurrentLimit 20, a 20-item page leaves
                // CanLoadMore true, while a 13-item page sets it false.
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
                // Checked after acquiring Blocker, so the decision uses whatever a just-finished
                // refresh left in CanLoadMore.
                if (!CanLoadMore)
                {
                    return;
                }

                TryApiResult<PageableResponse<PositionInfo>> result =
                    await _associationsApiService.GetPositions(_association.Id, CurrentPage, CurrentLimit);
                // On failure CurrentPage is not advanced, so the next LoadMore retries the same
                // page.
                if (!result.OperationSucceeded)
                {
                    return;
                }

                CurrentPage++;
                // Page items are merged into the existing RangedCollection rather than replacing
                // it; CurrentPage was already advanced before this await.
                await ManagedItemsSource.HandleRange(result.Result.Content);
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
            IsMoreLoading = false;
            Blocker.Release();
        }
        #endregion
    }
}
