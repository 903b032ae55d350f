/*
 * Lists one association's meetings page by page and keeps the list current through notification
 * hub events. Prepare stores the association id only for an active association and builds
 * EmptyData from the empty-info service. FillItemsSourceTask reloads the first page and resets
 * paging, and LoadMore appends the following pages while CanLoadMore holds; both wait on Blocker,
 * so they never overlap. The hub handlers are attached in the constructor and detached in
 * OnDestroy, and they remove, update or insert items directly in the loaded collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using Extend;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using Exception = System.Exception;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class MeetingsViewModel : BaseListViewModel
    {
        private readonly IMeetingApiService _meetingApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        /// <summary>
        /// Stays null for an inactive association, so loads show the empty list and no request is
        /// made.
        /// </summary>
        private string _associationId;

        public override string Title => GetText("Meetings.Title");

        public MeetingsViewModel(IMeetingApiService meetingApiService,
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _meetingApiService = meetingApiService;
            _associationEmptyInfoService = associationEmptyInfoService;

            // These subscriptions keep this view model reachable from the hub until OnDestroy
            // removes them.
            NotificationHubService.OnMeetingDeleted += MeetingDeleted;
            NotificationHubService.OnMeetingUpdated += MeetingUpdated;
        }

        public MvxObservableCollection<MeetingPOCO> ManagedItemsSource => ItemsSource as MvvmCross.ViewModels.MvxObservableCollection<MeetingPOCO>;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            AssociationParameter associationParameter = parameter.Deserialize<AssociationParameter>();
            Association association = associationParameter.Association;

            if (associationParameter.IsActiveAssociation)
            {
                _associationId = association?.Id;
            }
            
            // The empty info is looked up from the association's id even when the association is
            // inactive.
            EmptyData = new EmptyData(InternetEmptyViewType.Meetings,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id, AssociationInfoType.Meetings));
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is MeetingPOCO meetingItem))
            {
                return;
            }

            await NavigationService.Navigate<OpenMeetingViewModel, ViewModelParameter>(new ViewModelParameter(meetingItem.Meeting));
        }

        protected override async Task SyncData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_associationId.IsNullOrEmpty())
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    
                    return;
                }
                
                // The first page is requested with a literal size of 20, while CanLoadMore below
                // is compared against CurrentLimit.
                TryApiResult<PageableResponse<SimpleMeeting>> meetingsTryResult =
                    await _meetingApiService.GetMeetingsByAssociation(_associationId, 0, 20);

                if (!meetingsTryResult.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (meetingsTryResult.ErrorKey == AppSettings.ServiceUnavailableError)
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

                // Paging is reset only after a successful refresh, so a failed refresh keeps the
                // earlier page position and items.
                CurrentPage = 0;

                if (meetingsTryResult.Result.Content.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }
                
                ItemsSource = new MvxObservableCollection<MeetingPOCO>(
                    meetingsTryResult.Result.Content.Select(x => new MeetingPOCO(x)));
                // After the first page, CurrentPage is 1, so the next LoadMore asks for page 1.
                CurrentPage++;

                // A full page suggests more may follow: with CurrentLimit 20, 20 items enable
                // LoadMore, while 7 items disable it.
                CanLoadMore = meetingsTryResult.Result.Content.Count >= CurrentLimit;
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
                // This check runs after Blocker is acquired, so it sees the value left by a
                // refresh that finished just before.
                if (!CanLoadMore)
                {
                    return;
                }

                TryApiResult<PageableResponse<SimpleMeeting>> meetingsTryResult =
                    await _meetingApiService.GetMeetingsByAssociation(_associationId, CurrentPage, CurrentLimit);

                if (!meetingsTryResult.OperationSucceeded)
                {
                    // On failure, CurrentPage and CanLoadMore are left unchanged, so the next
                    // LoadMore retries the same page.
                    return;
                }

                CurrentPage++;
                // New items are appended to the existing collection, unlike a refresh, which
                // replaces it.
                ManagedItemsSource.AddRange(
                    meetingsTryResult.Result.Content.Select(x => new MeetingPOCO(x)));
                // For example, a second page of 20 items keeps loading on, while a page of 5 ends
                // it.
                CanLoadMore = meetingsTryResult.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            
            Blocker.Release();
        }

        private void MeetingDeleted(object sender, string meetingId)
        {
            // When nothing has been loaded, the null-conditional makes this a no-op; only the
            // first match is removed.
            MeetingPOCO meetingPoco = ManagedItemsSource?.FirstOrDefault(x => x.Meeting.Id == meetingId);

            if (meetingPoco == null)
            {
                return;
            }

            ManagedItemsSource.Remove(meetingPoco);
        }

        private void MeetingUpdated(object sender, FullMeeting meeting)
        {
            // Events for meetings of any other association are ignored.
            if (meeting?.Association?.Id != _associationId)
            {
                return;
            }

            if(ManagedItemsSource == null)
            {
                // When no list exists yet, the updated meeting becomes the only item.
                ItemsSource = new MvxObservableCollection<MeetingPOCO>(new[] { new MeetingPOCO(meeting) });

                return;
            }

            MeetingPOCO foundMeeting = ManagedItemsSource.FirstOrDefault(x => x.Meeting.Id == meeting?.Id);
            if (foundMeeting != null)
            {
                // A known meeting is updated in place, so its position in the list stays the same.
                foundMeeting.Update(meeting);
            }
            else
            {
                // A meeting that is not in the list yet is put at the top.
                ManagedItemsSource.Insert(0, new MeetingPOCO(meeting));
            }
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            
            // Detaching here stops a destroyed view model from still reacting to hub events.
            NotificationHubService.OnMeetingDeleted -= MeetingDeleted;
            NotificationHubService.OnMeetingUpdated -= MeetingUpdated;
        }
    }
}
