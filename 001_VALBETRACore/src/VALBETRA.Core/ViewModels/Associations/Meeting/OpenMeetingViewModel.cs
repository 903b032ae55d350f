/*
 * Shows one meeting and lets the user act on it. Prepare takes a serialized FullMeeting, and
 * Initialize then fetches a fresh copy through IMeetingApiService. Every fresh copy, whether from
 * that fetch, a delete response or a notification hub push, goes through SetMeeting, which
 * recomputes the date, timer, agenda and voting list sections, invitation flags and administrate
 * buttons from the meeting status and file states. The commands built in the constructor open or
 * sign downloaded files, delete signed files after a confirmation, submit agenda answers, and run
 * administrate actions that mostly end with another Initialize. Prepare or ReloadView must set
 * Meeting before Initialize runs, because Initialize reads Meeting.Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.API;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    /// <summary>
    /// Apart from Meeting and Timer, every bindable property here is recomputed from Meeting by the
    /// Set* helpers, so it is only as fresh as the last SetMeeting call.
    /// </summary>
    public class OpenMeetingViewModel : BaseViewModel
    {
        private readonly IMeetingApiService _meetingApiService;
        private readonly IOpenFileService _openFileService;
        private readonly IPlatformService _platformService;
        private readonly IDownloadFileService _downloadFileService;

        /// <summary>
        /// Stays false until the first OnResume on a known platform, which only sets it; every
        /// later resume reloads the meeting.
        /// </summary>
        private bool _initialized;

        private FullMeeting _meeting;
        private List<AgendaPOCO> _agendas;
        /// <summary>
        /// Rebuilt only when the meeting Date changes, so a refresh that keeps the same Date keeps
        /// the same timer instance.
        /// </summary>
        private MeetingTimerPOCO _timer;
        private bool _canSignInvitation;
        private bool _canSignVotingList;
        private bool _showInvitation;
        private bool _showInvitationFile;
        private string _invitationFileTitle;
        private bool _showInvitationNotifiedMessage;
        private bool _canDeleteInvitation;
        private bool _showAgenda;
        private bool _showVotingList;
        private bool _votingListSigned;
        private string _votingListFileTitle;
        private string _votingListTitle;
        private bool _canDeleteVotingList;
        /// <summary>
        /// Holds StartDate while the meeting is IN_PROGRESS and Date otherwise; see SetDate.
        /// </summary>
        private DateTime _date;
        private bool _showSingleAdministrateAction;
        private bool _showMultipleAdministrateAction;
        /// <summary>
        /// Meaningful only while ShowSingleAdministrateAction is true, when it holds the one action
        /// GetAvailableAdministrateActions returned.
        /// </summary>
        private AdministrateMeetingActionType _singleAdministrateActionType;

        public OpenMeetingViewModel(
            IMeetingApiService meetingApiService,
            IOpenFileService openFileService,
            IPlatformService platformService,
            IDownloadFileService downloadFileService)
        {
            _meetingApiService = meetingApiService;
            _openFileService = openFileService;
            _platformService = platformService;
            _downloadFileService = downloadFileService;
            
            // The two delete commands pass DeleteMeetingFileConfirm as the second argument, and
            // OpenDocumentCommand passes OpenDocumentError as errorAction. How these are used is
            // decided inside ServerCommandWrapperService.
            OpenInitiatorProfileCommand = ServerCommandWrapperService
                .GetParallelCommand<Initiator>(OpenInitiatorProfile);
            OpenDocumentCommand = ServerCommandWrapperService
                .GetWithBusyCommand<MeetingFile>(OpenDocument, errorAction: OpenDocumentError);
            OpenSignFileCommand = ServerCommandWrapperService
                .GetWithBusyCommand<MeetingSigningFileType>(OpenSignFile);
            SignInvitationCommand = ServerCommandWrapperService
                .GetWithBusyCommand(SignInvitation);
            DeleteInvitationCommand = ServerCommandWrapperService
                .GetWithBusyCommand(DeleteInvitation, DeleteMeetingFileConfirm);
            SignVotingListCommand = ServerCommandWrapperService
                .GetWithBusyCommand(SignVotingList);
            DeleteVotingListCommand = ServerCommandWrapperService
                .GetWithBusyCommand(DeleteVotingList, DeleteMeetingFileConfirm);
            OpenQuestionCommand = ServerCommandWrapperService
                .GetParallelCommand<AgendaPOCO>(OpenQuestion);
            SingleAdministrateActionCommand = ServerCommandWrapperService
                .GetParallelCommand(SingleAdministrateAction);
            MultipleAdministrateActionCommand = ServerCommandWrapperService
                .GetParallelCommand(MultipleAdministrateAction);
            
            // Reloads on every app state message except those flagged InBackground. The
            // subscription goes into the Subscriptions collection kept by the base class.
            Subscriptions.Add(Messenger.Subscribe<ChangeStateAppMessages>(async msg =>
            {
                if (msg.InBackground)
                    return;

                await Initialize();
            }));

            // Server pushes for any meeting arrive here, and MeetingUpdated filters them by Id.
            // OnDestroy removes this handler again.
            NotificationHubService.OnMeetingUpdated += MeetingUpdated;
        }

        #region Property

        public FullMeeting Meeting
        {
            get => _meeting;
            set => SetProperty(ref _meeting, value);
        }

        public List<AgendaPOCO> Agendas
        {
            get => _agendas;
            set => SetProperty(ref _agendas, value);
        }

        public MeetingTimerPOCO Timer
        {
            get => _timer;
            set => SetProperty(ref _timer, value);
        }

        public bool CanSignInvitation
        {
            get => _canSignInvitation;
            set => SetProperty(ref _canSignInvitation, value);
        }

        public bool CanSignVotingList
        {
            get => _canSignVotingList;
            set => SetProperty(ref _canSignVotingList, value);
        }

        public bool ShowInvitation
        {
            get => _showInvitation;
            set => SetProperty(ref _showInvitation, value);
        }

        public bool ShowInvitationFile
        {
            get => _showInvitationFile;
            set => SetProperty(ref _showInvitationFile, value);
        }

        public string InvitationFileTitle
        {
            get => _invitationFileTitle;
            set => SetProperty(ref _invitationFileTitle, value);
        }

        public bool ShowInvitationNotifiedMessage
        {
            get => _showInvitationNotifiedMessage;
            set => SetProperty(ref _showInvitationNotifiedMessage, value);
        }

        public bool CanDeleteInvitation
        {
            get => _canDeleteInvitation;
            set => SetProperty(ref _canDeleteInvitation, value);
        }

        public bool ShowAgenda
        {
            get => _showAgenda;
            set => SetProperty(ref _showAgenda, value);
        }

        public bool ShowVotingList
        {
            get => _showVotingList;
            set => SetProperty(ref _showVotingList, value);
        }

        public bool VotingListSigned
        {
            get => _votingListSigned;
            set => SetProperty(ref _votingListSigned, value);
        }

        public string VotingListFileTitle
        {
            get => _votingListFileTitle;
            set => SetProperty(ref _votingListFileTitle, value);
        }

        public string VotingListTitle
        {
            get => _votingListTitle;
            set => SetProperty(ref _votingListTitle, value);
        }

        public bool CanDeleteVotingList
        {
            get => _canDeleteVotingList;
            set => SetProperty(ref _canDeleteVotingList, value);
        }

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public bool ShowSingleAdministrateAction
        {
            get => _showSingleAdministrateAction;
            set => SetProperty(ref _showSingleAdministrateAction, value);
        }

        public bool ShowMultipleAdministrateAction
        {
            get => _showMultipleAdministrateAction;
            set => SetProperty(ref _showMultipleAdministrateAction, value);
        }

        public AdministrateMeetingActionType SingleAdministrateActionType
        {
            get => _singleAdministrateActionType;
            set => SetProperty(ref _singleAdministrateActionType, value);
        }

        #endregion

        #region Command

        public ICommand OpenInitiatorProfileCommand { get; }
        public ICommand OpenDocumentCommand { get; }
        public ICommand OpenSignFileCommand { get; }
        public ICommand SignInvitationCommand { get; }
        public ICommand DeleteInvitationCommand { get; }
        public ICommand SignVotingListCommand { get; }
        public ICommand DeleteVotingListCommand { get; }
        public ICommand OpenQuestionCommand { get; }
        public ICommand SingleAdministrateActionCommand { get; }
        public ICommand MultipleAdministrateActionCommand { get; }

        #endregion

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // Only Date and Timer are derived here. Agendas, invitation flags and action buttons
            // keep their defaults until the first successful SetMeeting.
            Meeting = parameter.Deserialize<FullMeeting>();
            Timer = new MeetingTimerPOCO(Meeting.Date, Meeting.Status);
            SetDate();
        }

        public override async Task Initialize()
        {
            // When the fetch fails, the current Meeting and all derived flags stay as they were,
            // and no alert is shown here.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var meetingResult = await _meetingApiService.GetMeeting(Meeting.Id);
                if (!meetingResult.OperationSucceeded)
                    return;

                SetMeeting(meetingResult.Result);
            });
        }

        protected override Task SyncData()
        {
            return Initialize();
        }

        /// <summary>
        /// Applies a new meeting and rebuilds derived state. SetAgendas runs before the loop that
        /// builds AgendaPOCO items, and it sets VotingListSigned first, so CanAnswerVotingList
        /// reads the value for this meeting and not the previous one.
        /// </summary>
        private void SetMeeting(FullMeeting meeting)
        {
            Meeting = meeting;
            SetDate();

            // For example, a refresh that moves the status from INVITATION_SIGNING to IN_PROGRESS
            // with an unchanged Date keeps the existing Timer.
            if (Timer == null || Timer.Date != Meeting.Date)
                Timer = new MeetingTimerPOCO(Meeting.Date, Meeting.Status);

            SetAgendas();
            SetActionButton();
            SetShowInvitation();
            SetMeetingActions();
        }

        /// <summary>
        /// Zero actions hide both controls. More than one shows the menu button. Exactly one shows
        /// a direct button for that action. For example, an administrator on an IN_PROGRESS meeting
        /// gets StartOnlineVoting, Activity and Results, which is three, so the menu is shown. A
        /// user without the permission on a FINISHED meeting gets only Results, so the single
        /// Results button is shown.
        /// </summary>
        private void SetMeetingActions()
        {
            var availableActions = GetAvailableAdministrateActions();
            if (availableActions.Count == 0)
            {
                ShowSingleAdministrateAction = false;
                ShowMultipleAdministrateAction = false;
                return;
            }

            if (availableActions.Count > 1)
            {
                ShowSingleAdministrateAction = false;
                ShowMultipleAdministrateAction = true;
                return;
            }

            ShowSingleAdministrateAction = true;
            ShowMultipleAdministrateAction = false;
            SingleAdministrateActionType = availableActions.FirstOrDefault();
        }

        /// <summary>
        /// Builds the list in a fixed order, and SetMeetingActions relies on that order when only
        /// one entry exists. Traces: an administrator in VOTING_LIST_SIGNING after the meeting Date
        /// gets ContinueVoting, FinishMeeting, Activity and Results. An administrator in
        /// INVITATION_SIGNING gets only Activity. An administrator in FINISHED_NO_VOTING gets
        /// nothing. A user without the permission gets Results on FINISHED and nothing otherwise.
        /// </summary>
        private List<AdministrateMeetingActionType> GetAvailableAdministrateActions()
        {
            // The permission is looked up by Meeting.Association.Id, so Association must be set on
            // every meeting passed to SetMeeting.
            var hasAdministratePermission = AssociationPermissionHelper.PermissionEnabled(Meeting.Association.Id, VALBETRA.Core.Common.Enums.Permission.MEETING_EDIT);
            var availableAction = new List<AdministrateMeetingActionType>();

            if (hasAdministratePermission
                && Meeting.Status == MeetingStatus.IN_PROGRESS)
                availableAction.Add(AdministrateMeetingActionType.StartOnlineVoting);

            if (hasAdministratePermission
                && Meeting.Status == MeetingStatus.VOTING_LIST_SIGNING)
            {
                availableAction.Add(AdministrateMeetingActionType.ContinueVoting);
                // DateTime comparison uses ticks only and ignores Kind, so Meeting.Date is
                // compared as if it were local time.
                if (DateTime.Now > Meeting.Date)
                    availableAction.Add(AdministrateMeetingActionType.FinishMeeting);
            }

            if (hasAdministratePermission
                && Meeting.Status != MeetingStatus.FINISHED_NO_VOTING
                && Meeting.Status != MeetingStatus.FINISHED)
                availableAction.Add(AdministrateMeetingActionType.Activity);

            // Results are open to everyone once the meeting is FINISHED, but only to the edit
            // permission while voting is running.
            if (Meeting.Status == MeetingStatus.FINISHED
                || (hasAdministratePermission
                    && (Meeting.Status == MeetingStatus.VOTING_LIST_SIGNING
                        || Meeting.Status == MeetingStatus.IN_PROGRESS)))
                availableAction.Add(AdministrateMeetingActionType.Results);

            return availableAction;
        }

        /// <summary>
        /// With no agendas, both sections are hidden, and the method returns before touching
        /// Agendas or any voting list field.
        /// </summary>
        private void SetAgendas()
        {
            var baseAgendas = Meeting.Agendas;
            if (baseAgendas == null || baseAgendas.Count == 0)
            {
                ShowVotingList = false;
                ShowAgenda = false;
                return;
            }

            VotingListSigned = Meeting.VotingList?.Signed ?? false;
            // Every condition must hold. When there is no VotingList, the ?? false terms make the
            // result false.
            CanDeleteVotingList = Meeting.Status != MeetingStatus.FINISHED
                                  && Meeting.Status != MeetingStatus.FINISHED_NO_VOTING
                                  && VotingListSigned
                                  && (Meeting.VotingList?.UploadedByTenant ?? false)
                                  && !(Meeting.VotingList?.Checked ?? false);
            VotingListTitle = Meeting.Type.GetVotingListTitle(Meeting.Offline);
            // When there is no VotingList, SignedOffline falls back to true.
            VotingListFileTitle = Meeting.Type.GetVotingListFileTitle(Meeting.Offline, Meeting.VotingList?.SignedOffline ?? true);

            var agendas = new List<AgendaPOCO>();
            // Each item is numbered from 1, and every item gets the same answer flag from
            // CanAnswerVotingList.
            for (var i = 0; i < baseAgendas.Count; i++)
                agendas.Add(new AgendaPOCO(baseAgendas[i], CanAnswerVotingList(), i + 1));

            Agendas = agendas;
            
            // Chooses the agenda or the voting list. IN_PROGRESS shows the agenda until the list
            // is signed. VOTING_LIST_SIGNING shows the list as soon as one exists, signed or not.
            // FINISHED shows the list only if it was signed. A status not listed here leaves both
            // flags as they were.
            switch (Meeting.Status)
            {
                case MeetingStatus.INVITATION_SIGNING:
                case MeetingStatus.FINISHED_NO_VOTING:
                    ShowAgenda = true;
                    ShowVotingList = false;
                    break;
                case MeetingStatus.IN_PROGRESS:
                    ShowAgenda = !VotingListSigned;
                    ShowVotingList = VotingListSigned;
                    break;
                case MeetingStatus.VOTING_LIST_SIGNING:
                    if (Meeting.VotingList == null)
                    {
                        ShowAgenda = true;
                        ShowVotingList = false;
                        break;
                    }

                    ShowAgenda = false;
                    ShowVotingList = true;
                    break;
                case MeetingStatus.FINISHED:
                    if (Meeting.VotingList == null || !Meeting.VotingList.Signed)
                    {
                        ShowAgenda = true;
                        ShowVotingList = false;
                        break;
                    }

                    ShowAgenda = false;
                    ShowVotingList = true;
                    break;
            }
        }

        private void SetDate()
        {
            Date = Meeting.Status == MeetingStatus.IN_PROGRESS
                ? Meeting.StartDate
                : Meeting.Date;
        }

        /// <summary>
        /// Checks the cases in order of priority: Signed, then Notified, then SignAvailable, then
        /// hidden. A null Invitation sets only ShowInvitation and leaves the other flags unchanged.
        /// CanDeleteInvitation is assigned only in the signed case.
        /// </summary>
        private void SetShowInvitation()
        {
            if (Meeting.Invitation == null)
            {
                ShowInvitation = false;
                return;
            }

            if (Meeting.Invitation.Signed)
            {
                ShowInvitation = true;
                ShowInvitationFile = true;
                ShowInvitationNotifiedMessage = false;
                // The invitation can be deleted only while invitations are still being signed, and
                // only if the tenant uploaded it and it has not been checked.
                CanDeleteInvitation = Meeting.Status == MeetingStatus.INVITATION_SIGNING
                                      && Meeting.Invitation.UploadedByTenant && !Meeting.Invitation.Checked;
                if (Meeting.Invitation.SignedOffline)
                {
                    InvitationFileTitle = GetText("Meeting.InvitationFile.Offline");
                    return;
                }

                InvitationFileTitle = GetText("Meeting.InvitationFile.Online");
                return;
            }

            if (Meeting.Invitation.Notified)
            {
                ShowInvitation = true;
                ShowInvitationFile = false;
                ShowInvitationNotifiedMessage = true;
                return;
            }

            if (Meeting.Invitation.SignAvailable)
            {
                ShowInvitation = true;
                ShowInvitationFile = false;
                ShowInvitationNotifiedMessage = false;
                return;
            }

            ShowInvitation = false;
            ShowInvitationFile = false;
            ShowInvitationNotifiedMessage = false;
        }

        /// <summary>
        /// Returns true only when the meeting is in VOTING_LIST_SIGNING, the list is not yet
        /// signed, and a VotingList exists with SignAvailable set.
        /// </summary>
        private bool CanAnswerVotingList()
        {
            if (Meeting.Status != MeetingStatus.VOTING_LIST_SIGNING)
                return false;

            if (VotingListSigned)
                return false;

            if (!(Meeting.VotingList?.SignAvailable ?? false))
                return false;

            return true;
        }

        /// <summary>
        /// The two signing cases each set only their own flag. FINISHED and every other status
        /// clear both.
        /// </summary>
        private void SetActionButton()
        {
            switch (Meeting.Status)
            {
                case MeetingStatus.INVITATION_SIGNING:
                    // Comparing with == false makes a null Invitation give false, since null is
                    // not equal to false.
                    CanSignInvitation = Meeting.Invitation?.Notified == false;
                    break;
                case MeetingStatus.VOTING_LIST_SIGNING:
                    CanSignVotingList = Meeting.VotingList?.SignAvailable ?? false;
                    break;
                case MeetingStatus.FINISHED:
                default:
                    CanSignInvitation = false;
                    CanSignVotingList = false;
                    break;
            }
        }

        /// <summary>
        /// async void, so the caller does not wait for the reload. On an Unknown platform the
        /// method returns before _initialized is touched, so the first resume is only counted on a
        /// known platform.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            if (_platformService.Platform == Common.Enums.DevicePlatform.Unknown)
                return;

            if (!_initialized)
            {
                _initialized = true;
                return;
            }

            await Initialize();
        }

        private async Task OpenInitiatorProfile(Initiator initiator)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(new UserProfileViewModelParameter(initiator)));
            });
        }

        /// <summary>
        /// The result is null when the question screen closes without a value. An answer is stored
        /// only if the agenda item can be answered, and it stays local until SignVotingList sends
        /// it.
        /// </summary>
        private async Task OpenQuestion(AgendaPOCO agenda)
        {
            var answer = (await NavigationService
                .Navigate<FullQuestionViewModel, ViewModelParameter, ViewModelResult>(
                    new ViewModelParameter(agenda)))
                ?.Deserialize<bool>();
            
            if (answer == null || !agenda.CanAnswer)
                return;

            agenda.Answer = answer.Value;
        }

        /// <summary>
        /// Downloads by file id and name and opens the local result. The returned bool goes back to
        /// the wrapper built in the constructor, which also holds OpenDocumentError.
        /// </summary>
        private async Task<bool> OpenDocument(MeetingFile file)
        {
            var download = await _downloadFileService.TryCheckFileAndDownload(file.File.Id, file.Name);
            if (!download.OperationSucceeded)
                return false;

            _openFileService.OpenFile(download.Result, file.Name);
            return true;
        }
        
        private async Task OpenDocumentError()
        {
            await AsyncAlertFromResources("FailedGetFile");
        }

        /// <summary>
        /// Any type other than INVITATION opens the voting list. The matching Invitation or
        /// VotingList must be non-null, since it is read without a check.
        /// </summary>
        private async Task OpenSignFile(MeetingSigningFileType fileType)
        {
            if (fileType == MeetingSigningFileType.INVITATION)
                await DownloadAndOpenDocumentFromId(Meeting.Invitation.FileId);
            else
                await DownloadAndOpenDocumentFromId(Meeting.VotingList.FileId);
        }

        /// <summary>
        /// Builds the private organization download URL from the file id and downloads it with an
        /// empty name and the ignoreMain and ignoreCache flags. The name shown when opening comes
        /// from the downloaded path.
        /// </summary>
        private async Task DownloadAndOpenDocumentFromId(string fileId)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization,
                MeetingApiCommand.DownloadFile, fileId);

            var download = await _downloadFileService
                .TryCheckFileAndDownload(url, string.Empty, ignoreMain: true, ignoreCache: true);
            if (!download.OperationSucceeded)
            {
                await AsyncAlertFromResources("Meeting.GetFile.Error");
                return;
            }

            _openFileService.OpenFile(download.Result, Path.GetFileName(download.Result));
        }

        /// <summary>
        /// Works only while invitations are being signed and the invitation allows signing.
        /// Otherwise it returns silently.
        /// </summary>
        private async Task SignInvitation()
        {
            if (Meeting.Status != MeetingStatus.INVITATION_SIGNING)
                return;

            var invitation = Meeting.Invitation;
            if (invitation == null || !invitation.SignAvailable)
                return;

            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization,
                MeetingApiCommand.DownloadFile, invitation.FileId);

            var download =
                await _downloadFileService.TryCheckFileAndDownload(url, string.Empty, ignoreMain: true, ignoreCache: true);
            
            if (!download.OperationSucceeded)
            {
                await AsyncAlertFromResources("Meeting.GetFile.Error");
                return;
            }

            // Passes the local copy of the file, together with the meeting id and file id, to the
            // signing screen.
            await NavigationService.Navigate<SignDocumentViewModel, ViewModelParameter>(
                new ViewModelParameter(new SignDocumentParameter
                {
                    MeetingId = Meeting.Id,
                    FileId = invitation.FileId,
                    FilePath = download.Result
                }));
        }

        /// <summary>
        /// The user's choice is returned to the delete command wrappers built in the constructor.
        /// </summary>
        private async Task<bool> DeleteMeetingFileConfirm()
        {
            return await UserInteractionService.ConfirmAsync(
                GetText("Association.Meeting.File.DeleteConfirm"), "", "OK", "Відмінити");
        }

        /// <summary>
        /// The delete call returns the updated meeting, which is applied directly without another
        /// fetch. On failure, the server ErrorKey is shown as the alert resource.
        /// </summary>
        private async Task DeleteInvitation()
        {
            var deleteResult = await _meetingApiService.DeleteMeetingFile(Meeting.Invitation.FileId);
            if (!deleteResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(deleteResult.ErrorKey);
                return;
            }

            SetMeeting(deleteResult.Result);
        }

        /// <summary>
        /// Works in two phases. If the list is not signed yet, it saves the current answers and
        /// reloads the meeting. Then it downloads the voting list file and opens the signing
        /// screen.
        /// </summary>
        private async Task SignVotingList()
        {
            if (Meeting.Status != MeetingStatus.VOTING_LIST_SIGNING)
                return;

            if (!VotingListSigned)
            {
                // Builds a map from agenda Id to Answer. For example, agendas "a" answered true
                // and "b" answered false are sent as {a: true, b: false}. ToDictionary throws if
                // two agendas share an Id.
                var saveResult = await _meetingApiService.SetVotingList(Meeting.Id,
                    Agendas.Select(x => new KeyValuePair<string, bool>(x.Id, x.Answer)).ToDictionary(x => x.Key, y => y.Value));
                
                if (!saveResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources(saveResult.ErrorKey);
                    return;
                }

                await Initialize();
            }

            // This is read after Initialize, so it sees the refreshed VotingList. If that fetch
            // failed, the old one is used, and a null list or one that cannot be signed ends the
            // method here.
            var votingList = Meeting.VotingList;
            if (votingList == null || !votingList.SignAvailable)
                return;

            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization,
                MeetingApiCommand.DownloadFile, votingList.FileId);

            var download =
                await _downloadFileService.TryCheckFileAndDownload(url, string.Empty, ignoreMain: true, ignoreCache: true);
            
            if (!download.OperationSucceeded)
            {
                await AsyncAlertFromResources("Meeting.GetFile.Error");
                return;
            }

            await NavigationService.Navigate<SignDocumentViewModel, ViewModelParameter>(
                new ViewModelParameter(new SignDocumentParameter
                {
                    MeetingId = Meeting.Id,
                    FileId = votingList.FileId,
                    FilePath = download.Result
                }));
        }

        /// <summary>
        /// Mirrors DeleteInvitation for the voting list file. Meeting.VotingList must be non-null
        /// here.
        /// </summary>
        private async Task DeleteVotingList()
        {
            var deleteResult = await _meetingApiService.DeleteMeetingFile(Meeting.VotingList.FileId);
            if (!deleteResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(deleteResult.ErrorKey);
                return;
            }

            SetMeeting(deleteResult.Result);
        }

        /// <summary>
        /// Recomputes the action list when the menu is tapped instead of reusing the list from
        /// SetMeetingActions. A null result means the menu was closed without a choice.
        /// </summary>
        private async Task MultipleAdministrateAction()
        {
            var result = (await NavigationService.Navigate<AdministrateActionsViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new AdministrateActionsViewModelParameter
                {
                    Meeting = Meeting,
                    ActionTypes = GetAvailableAdministrateActions()
                })));

            if (result == null)
                return;
            
            var action = result.Deserialize<AdministrateMeetingActionType>();
            await AdministrationAction(action);
        }

        /// <summary>
        /// Runs the action that SetMeetingActions stored when exactly one was available.
        /// </summary>
        private async Task SingleAdministrateAction()
        {
            await AdministrationAction(SingleAdministrateActionType);
        }
        
        /// <summary>
        /// The three server actions first ask for confirmation or a date, call the API inside the
        /// internet wrapper, alert with ErrorKey on failure, and reload on success. Activity and
        /// Results only navigate.
        /// </summary>
        private async Task AdministrationAction(AdministrateMeetingActionType actionType)
        {
            switch (actionType)
            {
                case AdministrateMeetingActionType.StartOnlineVoting:
                    if (!await UserInteractionService.ConfirmAsync(
                        GetText("Meeting.StartVotingListSigning"), "",
                        GetText("YesString"), GetText("NoString")))
                        return;

                    await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
                    {
                        var result = await _meetingApiService.StartVotingListSigning(Meeting.Id);
                        if (!result.OperationSucceeded)
                        {
                            await AsyncAlertFromResources(result.ErrorKey);
                            return;
                        }
                            
                        await Initialize();
                    });
                    break;
                
                case AdministrateMeetingActionType.ContinueVoting:
                    var changeDateResult = (await NavigationService
                        .Navigate<ContinueVotingViewModel, ViewModelParameter, ViewModelResult>(
                            new ViewModelParameter(Meeting.Date)));

                    if (changeDateResult == null)
                        return;

                    // The new end must be strictly later than the current Date. For example, with
                    // Date at 18:00, choosing 18:00 again shows the date error.
                    var newDate = changeDateResult.Deserialize<DateTime>();
                    if (newDate <= Meeting.Date)
                    {
                        await AsyncAlertFromResources("Meeting.ContinueVoting.DateError");
                        return;
                    }

                    await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
                    {
                        // The chosen date is converted to local time and its kind is cleared to
                        // Unspecified, so the API receives the local wall-clock time without a
                        // kind marker.
                        var result = await _meetingApiService.ChangeMeetingFinishDate(Meeting.Id, DateTime.SpecifyKind(newDate.ToLocalTime(), DateTimeKind.Unspecified));
                        if (!result.OperationSucceeded)
                        {
                            await AsyncAlertFromResources(result.ErrorKey);
                            return;
                        }
                            
                        await Initialize();
                    });
                    break;

                case AdministrateMeetingActionType.FinishMeeting:
                    if (!await UserInteractionService.ConfirmAsync(
                        GetText("Meeting.Finish"), "",
                        GetText("YesString"), GetText("NoString")))
                        return;

                    await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
                    {
                        var result = await _meetingApiService.FinishMeeting(Meeting.Id);
                        if (!result.OperationSucceeded)
                        {
                            await AsyncAlertFromResources(result.ErrorKey);
                            return;
                        }
                            
                        await Initialize();
                    });
                    break;

                case AdministrateMeetingActionType.Activity:
                    await NavigationService.Navigate<Progress.MeetingProgressViewModel, ViewModelParameter>(
                        new ViewModelParameter(Meeting));
                    break;

                case AdministrateMeetingActionType.Results:
                    await NavigationService.Navigate<MeetingVotingResultViewModel, ViewModelParameter>(
                        new ViewModelParameter(new MeetingVotingResultViewModelParameter
                        {
                            MeetingId = Meeting.Id,
                            VotesCalculation = Meeting.VotesCalculation
                        }));
                    break;
            }
        }

        /// <summary>
        /// A null or empty id is ignored. Otherwise Meeting becomes a stub that holds only the Id
        /// until the fetch succeeds. If the fetch fails, the stub stays, and the derived flags and
        /// Timer are not recomputed.
        /// </summary>
        public async void ReloadView(string notificationId)
        {
            if (string.IsNullOrEmpty(notificationId))
                return;

            Meeting = new FullMeeting
            {
                Id = notificationId
            };

            await Initialize();
        }

        /// <summary>
        /// Ignores pushes for other meetings. The pushed meeting is applied as is, without an API
        /// call.
        /// </summary>
        private void MeetingUpdated(object sender, FullMeeting meeting)
        {
            if (Meeting?.Id != meeting.Id)
                return;

            SetMeeting(meeting);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches the hub handler attached in the constructor, so pushes stop reaching this
            // view model.
            NotificationHubService.OnMeetingUpdated -= MeetingUpdated;
        }
    }
}
