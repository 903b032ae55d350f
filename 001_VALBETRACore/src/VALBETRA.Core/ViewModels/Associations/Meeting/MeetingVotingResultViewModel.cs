/*
 * Shows the voting results of one meeting as a numbered list of questions. Prepare reads the
 * meeting id and the vote-calculation mode from the navigation parameter and picks the caption
 * text, so it has to run before any load. Initialize, SyncData and ReloadData all end in
 * FillItemsSourceTask, which waits on Blocker, fetches the results, sets the empty-view state and
 * replaces ItemsSource with freshly built items. Selecting a result opens the full question view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using Exception = System.Exception;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class MeetingVotingResultViewModel : BaseListViewModel
    {
        private readonly IMeetingApiService _meetingApiService;
        
        private string _meetingId;
        /// <summary>
        /// Set in Prepare and handed to every result item built in FillItemsSourceTask.
        /// </summary>
        private MeetingVotesCalculation _meetingVotesCalculation;
        
        public override string Title => GetText("Meeting.VotingResult.Title");

        public MeetingVotingResultViewModel(IMeetingApiService meetingApiService)
        {
            _meetingApiService = meetingApiService;
            
            // EmptyData is created here, so every later path can set its State without a null
            // check.
            EmptyData = new EmptyData(InternetEmptyViewType.Meetings, new EmptyInfo());
        }

        public string VotesCalculationText { get; set; }

        /// <summary>
        /// Null when ItemsSource is null or holds a different collection type.
        /// </summary>
        public MvxObservableCollection<MeetingVotingResultItemPOCO> ManagedItemsSource => ItemsSource as MvvmCross.ViewModels.MvxObservableCollection<MeetingVotingResultItemPOCO>;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var meetingOpenResultParameter = parameter.Deserialize<MeetingVotingResultViewModelParameter>();
            _meetingId = meetingOpenResultParameter.MeetingId;
            _meetingVotesCalculation = meetingOpenResultParameter.VotesCalculation;
            
            // The caption is chosen once, from the parameter, and is not recomputed when data
            // reloads.
            SetVotesCalculationText(meetingOpenResultParameter.VotesCalculation);
        }

        public override async Task Initialize()
        {
            // FillItemsSourceTask runs its own wrapper call as well, so this load passes through
            // the wrapper twice.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }

        protected override async Task SyncData()
        {
            await Initialize();
        }

        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task FillItemsSourceTask()
        {
            // Blocker keeps two loads from replacing ItemsSource at the same time; it is released
            // only after the wrapped work has finished.
            await Blocker.WaitAsync().ConfigureAwait(false);
            
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Without a meeting id, the empty-list state is shown and no request is sent.
                if (string.IsNullOrEmpty(_meetingId))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                
                TryApiResult<VotingResultsResponse> meetingsTryResult =
                    await _meetingApiService.GetVotingResults(_meetingId);
                

                if (!meetingsTryResult.OperationSucceeded)
                {
                    // A failed request changes the empty view only when nothing is shown yet, so
                    // results that are already loaded stay visible.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        // Only the service-unavailable error key gets its own state; every other
                        // failure is shown as no internet connection.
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

                if (meetingsTryResult.Result.Items.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }
                
                var questionResult = new List<MeetingVotingResultItemPOCO>();
                // Items are numbered from 1 in server order; three results become 1, 2 and 3.
                for (int i = 0; i < meetingsTryResult.Result.Items.Count; i++)
                {
                    questionResult.Add(new MeetingVotingResultItemPOCO(meetingsTryResult.Result.Items[i], i+1, _meetingVotesCalculation));
                }
                
                // The whole collection is replaced rather than changed in place, so any reference
                // held to the earlier ManagedItemsSource goes stale.
                ItemsSource =
                    new MvxObservableCollection<MeetingVotingResultItemPOCO>(questionResult);
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task SelectionChanged(object item)
        {
            if(!(item is MeetingVotingResultItemPOCO questionItem))
            {
                return;
            }
        
            // Only Title, Description and Number are copied into a new AgendaPOCO for the detail
            // screen.
            await NavigationService.Navigate<FullQuestionViewModel, ViewModelParameter>(new ViewModelParameter(new AgendaPOCO()
            {
                Title = questionItem.Title,
                Description = questionItem.Description,
                Number = questionItem.Number
            }));
        }

        private void SetVotesCalculationText(MeetingVotesCalculation votesCalculation)
        {
            // Any value other than BY_COUNT gets the by-size text.
            if (votesCalculation == MeetingVotesCalculation.BY_COUNT)
            {
                VotesCalculationText = GetText("Meeting.VotingResult.Calculation.ByCount");
            }
            else
            {
                VotesCalculationText = GetText("Meeting.VotingResult.Calculation.BySize");
            }
        }
    }
}
