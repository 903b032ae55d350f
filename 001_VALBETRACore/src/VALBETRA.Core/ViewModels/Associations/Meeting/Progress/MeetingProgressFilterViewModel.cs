/*
 * Backs a filter screen for a meeting's participant list. Prepare reads the meeting id, any
 * earlier filter choices and the meeting status from the navigation parameter. Initialize then
 * fetches per-category participant counts for that meeting and exposes them through bindable
 * properties. The four nullable filter choices are set by the change commands and reset to null by
 * ClearFilterCommand. ApplyFilterCommand packs them into a MeetingParticipantsFilterData result,
 * while Close returns a null result, and Initialize depends on the id that Prepare stores.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;

namespace VALBETRA.Core.ViewModels.Associations.Meeting.Progress
{
    public class MeetingProgressFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by Initialize to fetch the participant counts.
        /// </summary>
        private readonly IMeetingApiService _meetingApiService;

        /// <summary>
        /// Set only by Prepare from the parameter's meeting; if Prepare returns early it stays null
        /// and Initialize still requests counts with it.
        /// </summary>
        private string _meetingId;
        /// <summary>
        /// Counts shown beside the filter options; written only by Initialize after a successful
        /// response, so they stay zero otherwise.
        /// </summary>
        private int _registeredCount;
        private int _unregisteredCount;
        private int _registrationCount;
        private int _isOfflineCount;
        private int _isNotOfflineCount;
        private int _isInvitationSignedCount;
        private int _isNotInvitationSignedCount;
        private int _isVotingListSignedCount;
        private int _isNotVotingListSignedCount;

        /// <summary>
        /// Current filter choices; null is both the cleared state from ClearFilter and the starting
        /// state when Prepare gets no earlier filter data.
        /// </summary>
        private ParticipantStatus? _participantStatus;
        private bool? _invitationSigned;
        private bool? _offline;
        private bool? _votingListSigned;
        /// <summary>
        /// Both flags receive the same value in Prepare, true only when the meeting status's
        /// numeric value is above zero.
        /// </summary>
        private bool _canFilterByOffline;
        private bool _canFilterByVotingList;

        public MeetingProgressFilterViewModel(IMeetingApiService meetingApiService)
        {
            _meetingApiService = meetingApiService;

            // Each change command only stores the chosen value in its property; nothing is sent
            // back until ApplyFilterCommand runs.
            UserRegisteredChangedCommand = ServerCommandWrapperService
                .GetParallelCommand<ParticipantStatus>(UserRegisteredChanged);
            InvitationSignedChangedCommand = ServerCommandWrapperService
                .GetParallelCommand<bool>(InvitationSignedChanged);
            PresentOnMeetingChangedCommand = ServerCommandWrapperService
                .GetParallelCommand<bool>(PresentOnMeetingChanged);
            VotingListSignedChangedCommand = ServerCommandWrapperService
                .GetParallelCommand<bool>(VotingListSignedChanged);
            ApplyFilterCommand = ServerCommandWrapperService.GetParallelCommand(ApplyFilter);
            ClearFilterCommand = ServerCommandWrapperService.GetParallelCommand(ClearFilter);
        }

        public int RegisteredCount
        {
            get => _registeredCount;
            set => SetProperty(ref _registeredCount, value);
        }

        public int UnregisteredCount
        {
            get => _unregisteredCount;
            set => SetProperty(ref _unregisteredCount, value);
        }
        
        public int RegistrationCount
        {
            get => _registrationCount;
            set => SetProperty(ref _registrationCount, value);
        }

        public int IsOfflineCount
        {
            get => _isOfflineCount;
            set => SetProperty(ref _isOfflineCount, value);
        }

        public int IsNotOfflineCount
        {
            get => _isNotOfflineCount;
            set => SetProperty(ref _isNotOfflineCount, value);
        }

        public int IsInvitationSignedCount
        {
            get => _isInvitationSignedCount;
            set => SetProperty(ref _isInvitationSignedCount, value);
        }

        public int IsNotInvitationSignedCount
        {
            get => _isNotInvitationSignedCount;
            set => SetProperty(ref _isNotInvitationSignedCount, value);
        }
        
        public int IsVotingListSignedCount
        {
            get => _isVotingListSignedCount;
            set => SetProperty(ref _isVotingListSignedCount, value);
        }

        public int IsNotVotingListSignedCount
        {
            get => _isNotVotingListSignedCount;
            set => SetProperty(ref _isNotVotingListSignedCount, value);
        }

        public ParticipantStatus? ParticipantStatus
        {
            get => _participantStatus;
            set => SetProperty(ref _participantStatus, value);
        }

        public bool? InvitationSigned
        {
            get => _invitationSigned;
            set => SetProperty(ref _invitationSigned, value);
        }

        public bool? Offline
        {
            get => _offline;
            set => SetProperty(ref _offline, value);
        }

        public bool? VotingListSigned
        {
            get => _votingListSigned;
            set => SetProperty(ref _votingListSigned, value);
        }

        public bool CanFilterByOffline
        {
            get => _canFilterByOffline;
            set => SetProperty(ref _canFilterByOffline, value);
        }
        
        public bool CanFilterByVotingList
        {
            get => _canFilterByVotingList;
            set => SetProperty(ref _canFilterByVotingList, value);
        }
        
        public ICommand UserRegisteredChangedCommand { get; }
        public ICommand InvitationSignedChangedCommand { get; }
        public ICommand PresentOnMeetingChangedCommand { get; }
        public ICommand VotingListSignedChangedCommand { get; }
        public ICommand ApplyFilterCommand { get; }
        public ICommand ClearFilterCommand { get; }
        
        private void UserRegisteredChanged(ParticipantStatus value)
        {
            ParticipantStatus = value;
        }
        
        private void VotingListSignedChanged(bool value)
        {
            VotingListSigned = value;
        }
        
        /// <summary>
        /// The present-on-meeting choice is written into Offline as given, with no inversion.
        /// </summary>
        private void PresentOnMeetingChanged(bool value)
        {
            Offline = value;
        }

        private void InvitationSignedChanged(bool value)
        {
            InvitationSigned = value;
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var meetingProgressFilterParameters = parameter
                .Deserialize<MeetingProgressFilterViewModelParameter>();
            
            // A parameter that does not deserialize to this type leaves the id unset, the choices
            // null and both filter flags false.
            if (meetingProgressFilterParameters == null) return;

            _meetingId = meetingProgressFilterParameters.Meeting.Id;

            // Restores the choices last returned to the caller, so reopening the screen shows the
            // same selection.
            if (meetingProgressFilterParameters.FilterData != null)
            {
                ParticipantStatus = meetingProgressFilterParameters.FilterData.Status;
                VotingListSigned = meetingProgressFilterParameters.FilterData.VotingListSigned;
                Offline = meetingProgressFilterParameters.FilterData.Offline;
                InvitationSigned = meetingProgressFilterParameters.FilterData.InvitationSigned;
            }

            // The cast compares the enum's underlying number: 0 gives false, while 1 or 2 gives
            // true.
            CanFilterByOffline = (int)meetingProgressFilterParameters.Meeting.Status > 0;
            CanFilterByVotingList = (int)meetingProgressFilterParameters.Meeting.Status > 0;
        }

        public override async Task Initialize()
        {
            // On a failed response the lambda returns early, so the count properties keep their
            // previous values, zero on the first load.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var countResponse = await _meetingApiService.GetParticipantsCount(_meetingId);
                
                if (!countResponse.OperationSucceeded) return;

                RegisteredCount = countResponse.Result.Registered;
                UnregisteredCount = countResponse.Result.NotRegistered;
                RegistrationCount = countResponse.Result.Registration;
                IsOfflineCount = countResponse.Result.Offline;
                // The not-offline count is filled from the response's Online field.
                IsNotOfflineCount = countResponse.Result.Online;
                IsInvitationSignedCount = countResponse.Result.InvitationSigned;
                IsNotInvitationSignedCount = countResponse.Result.InvitationNotSigned;
                IsVotingListSignedCount = countResponse.Result.VotingListSigned;
                IsNotVotingListSignedCount = countResponse.Result.VotingListNotSigned;
            });
        }

        private async Task ApplyFilter()
        {
            // Snapshot of the four current choices, handed back as the close result.
            var result = new MeetingParticipantsFilterData
            {
                Status = ParticipantStatus,
                VotingListSigned = VotingListSigned,
                Offline = Offline,
                InvitationSigned = InvitationSigned
            };

            // Writes the snapshot's values back into the same properties they were just read from,
            // so the visible state is unchanged before closing.
            ParticipantStatus = result.Status;
            VotingListSigned = result.VotingListSigned;
            Offline = result.Offline;
            InvitationSigned = result.InvitationSigned;
            
            // The caller receives the filter data wrapped in the ViewModelResult.
            await NavigationService.Close(this, new ViewModelResult(result));
        }

        /// <summary>
        /// Resets the choices in place and keeps the screen open; applying afterwards returns a
        /// filter data object whose four fields are all null.
        /// </summary>
        private void ClearFilter()
        {
            ParticipantStatus = null;
            VotingListSigned = null;
            Offline = null;
            InvitationSigned = null;
        }

        /// <summary>
        /// Dismissing without applying returns a null result, unlike ApplyFilter, which always
        /// returns a filter data object even when every choice is null.
        /// </summary>
        protected override async Task Close()
        {
            await NavigationService.Close(this, new ViewModelResult(null));
        }
    }
}
