/*
 * Shows one meeting participant's progress: contact actions, offline mode, invitation and voting
 * list files, and agenda answers. Prepare stores Meeting and then Participant, whose setter
 * refreshes the offline flag, voting list texts and Agendas, so Meeting must already be set.
 * Commands call the progress operation, meeting API and upload services, and on success replace
 * Participant with the server's copy, which re-runs that refresh. A voting list upload first
 * collects answers through MeetingProgressAnswersViewModel, saves them, then uploads the file.
 * Pushes from NotificationHubService also replace Participant when ids match, until OnDestroy
 * detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Associations.Meeting.Progress
{
    public class MeetingProgressApartmentViewModel : BaseViewModel
    {
        private readonly IPlatformService _platformService;
        private readonly IMeetingApiService _meetingApiService;
        private readonly IOpenFileService _openFileService;
        private readonly IDownloadFileService _downloadFileService;
        private readonly IPermissionsService _permissionsService;
        private readonly IMeetingFileUploadService _meetingFileUploadService;
        private readonly IMeetingProgressOperationService _meetingProgressOperationService;
        private readonly ICustomPermissionsService _customPermissionsService;

        private MeetingParticipant _participant;

        private List<AgendaPOCO> _agendas;
        private string _votingListTitle;
        private string _votingListFileName;
        private bool _canChangeVotingListSigning;
        /// <summary>
        /// Backing field for Offline; code that learns the mode from the server writes it directly,
        /// so that TrySetOffline does not send another request.
        /// </summary>
        private bool _offline;
        
        public override string Title => GetText("Association.Meeting.Progress.Title");
        
        public MeetingProgressApartmentViewModel(
            IPlatformService platformService, 
            IMeetingApiService meetingApiService,
            IOpenFileService openFileService, 
            IDownloadFileService downloadFileService,
            IPermissionsService permissionsService,
            IMeetingFileUploadService meetingFileUploadService,
            IMeetingProgressOperationService meetingProgressOperationService,
            ICustomPermissionsService customPermissionsService)
        {
            _platformService = platformService;
            _meetingApiService = meetingApiService;
            _openFileService = openFileService;
            _downloadFileService = downloadFileService;
            _permissionsService = permissionsService;
            _meetingFileUploadService = meetingFileUploadService;
            _meetingProgressOperationService = meetingProgressOperationService;
            _customPermissionsService = customPermissionsService;

            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand(OpenProfile);
            CallCommand = ServerCommandWrapperService.GetParallelCommand<UserLogin>(Call);
            DeleteInvitationFileCommand = ServerCommandWrapperService
                .GetWithBusyCommand(DeleteInvitationFile, DeleteInvitationFileConfirm, DeleteInvitationFileError);
            DeleteVotingListFileCommand = ServerCommandWrapperService
                .GetWithBusyCommand(DeleteVotingListFile, DeleteVotingListFileConfirm, DeleteVotingListFileError);
            OpenInvitationFileCommand = ServerCommandWrapperService.GetWithBusyCommand(OpenInvitationFile);
            OpenVotingListFileCommand = ServerCommandWrapperService.GetWithBusyCommand(OpenVotingListFile);
            UploadInvitationCommand = ServerCommandWrapperService.GetParallelCommand(UploadInvitation);
            UploadVotingListCommand = ServerCommandWrapperService.GetParallelCommand(UploadVotingList);
            OpenQuestionCommand = ServerCommandWrapperService.GetParallelCommand<AgendaPOCO>(OpenQuestion);
            
            // Paired with the removal in OnDestroy; while subscribed, the hub keeps a reference to
            // this view model and keeps calling ParticipantUpdated.
            NotificationHubService.OnParticipantUpdated += ParticipantUpdated;
        }
        
        public MeetingParticipant Participant
        {
            get => _participant;
            // The value must not be null, since Offline is read from it unchecked; _offline is
            // updated first so SetVotingListInfo builds titles for the new mode, and both helpers
            // read Meeting.
            set
            {
                SetProperty(ref _participant, value);
                _offline = value.Offline;
                SetVotingListInfo();
                SetAgendas();
            }
        }
        
        public List<AgendaPOCO> Agendas
        {
            get => _agendas;
            set => SetProperty(ref _agendas, value);
        }
        
        public string VotingListTitle
        {
            get => _votingListTitle;
            set => SetProperty(ref _votingListTitle, value);
        }
        
        public string VotingListFileName
        {
            get => _votingListFileName;
            set => SetProperty(ref _votingListFileName, value);
        }
        
        public FullMeeting Meeting { get; set; }
        /// <summary>
        /// Plain property without change notification; it is set once in Prepare.
        /// </summary>
        public bool CanChangeOffline { get; set; }

        public bool CanChangeVotingListSigning
        {
            get => _canChangeVotingListSigning;
            set => SetProperty(ref _canChangeVotingListSigning, value);
        }
        
        public bool Offline
        {
            get => _offline;
            // Setting Offline starts a server change that may be reverted; the getter reports the
            // optimistic value until that finishes.
            set => TrySetOffline(value);
        }
        
        #region Commands
        
        public ICommand OpenProfileCommand { get; }
        public ICommand CallCommand { get; }
        public ICommand DeleteInvitationFileCommand { get; }
        public ICommand DeleteVotingListFileCommand { get; }
        public ICommand OpenInvitationFileCommand { get; }
        public ICommand OpenVotingListFileCommand { get; }
        public ICommand UploadInvitationCommand { get; }
        public ICommand UploadVotingListCommand { get; }
        public ICommand OpenQuestionCommand { get; }
        
        #endregion
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var data = parameter.Deserialize<MeetingProgressApartmentViewModelParameter>();

            Meeting = data.Meeting;
            // Meeting is assigned before Participant because the Participant setter reads
            // Meeting.Status and Meeting.Type.
            Participant = data.Participant;

            // Compares enum values, so IN_PROGRESS and every status with a larger value allow
            // switching offline mode.
            CanChangeOffline = Meeting.Status >= MeetingStatus.IN_PROGRESS;
        }
        
        private void SetVotingListInfo()
        {
            // Uses the same status rule as CanChangeOffline, but is recomputed on every
            // participant change.
            CanChangeVotingListSigning = Meeting.Status >= MeetingStatus.IN_PROGRESS;
            VotingListTitle = Meeting.Type.GetVotingListTitle(_offline);
            VotingListFileName = Meeting.Type.GetVotingListFileTitleForProgress(_offline);
        }

        private void SetAgendas()
        {
            // A null participant or an empty answer list returns early and keeps the previous
            // Agendas, so an update without answers does not clear the list.
            var answers = Participant?.Answers;
            
            if (answers == null || answers.Count == 0) return;

            var agendas = new List<AgendaPOCO>();
            
            for (var i = 0; i < answers.Count; i++)
            {
                // Items here use the overload with false and a 1-based number, e.g. the third
                // answer is shown as number 3.
                agendas.Add(new AgendaPOCO(answers[i], false, i + 1));
            }

            Agendas = agendas;
        }

        private async Task OpenProfile()
        {
            // Only a user with an id and ACTIVE registration opens a profile; otherwise the tap
            // does nothing.
            if (string.IsNullOrEmpty(Participant.User.UserId) || Participant.User.UserStatus != RegistrationStatus.ACTIVE)
            {
                return;
            }

            var parameters = new UserProfileViewModelParameter
            {
                Id = Participant.User.UserId,
                AvatarLink = Participant.User.UserAvatar,
                FirstName = Participant.User.UserName.FirstName,
                LastName = Participant.User.UserName.LastName,
                PaternalName = Participant.User.UserName.PaternalName
            };

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(parameters));
        }

        private void Call(UserLogin phone)
        {
            // A missing phone or empty number is ignored; the number goes through RawPhoneNumber
            // before dialing.
            if (string.IsNullOrEmpty(phone?.Number)) return;
            _platformService.Call(phone.Number.RawPhoneNumber());
        }

        /// <summary>
        /// Runs from the Offline setter, which cannot await it, so the value is applied at once and
        /// reverted if the server rejects the change.
        /// </summary>
        private async void TrySetOffline(bool value)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Set before the request so the getter already returns the new value while the
                // call is running.
                _offline = value;

                // Only the participant id is sent; the requested value itself is not part of the
                // call.
                var result = await _meetingProgressOperationService.ChangeOffline(Participant.Id);
                
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources("Meetings.ChangeOffline.Error");
                    
                    // Restores the previous value and notifies, so a bound switch moves back after
                    // the alert.
                    _offline = !value;
                    await RaisePropertyChanged(nameof(Offline));
                    return;
                }

                // The returned participant decides the final mode, which may differ from the
                // requested one; the notification is needed because the Offline setter was not
                // used to store it.
                Participant = result.Result;
                _offline = Participant.Offline;
                SetVotingListInfo();
                await RaisePropertyChanged(nameof(Offline));
            });
        }

        private async Task<bool> DeleteInvitationFile()
        {
            // An unsigned invitation has nothing to remove, so it reports success without a server
            // call.
            if (!Participant.Invitation.Signed) return true;

            // Removing the invitation goes through ChangeNotified with the participant id; a
            // failed call returns false, and DeleteInvitationFileError is the handler given with
            // this method in the constructor.
            var result = await _meetingProgressOperationService.ChangeNotified(Participant.Id);

            if (!result.OperationSucceeded)
            {
                return false;
            }
            
            Participant = result.Result;
            return true;
        }

        private async Task DeleteInvitationFileError()
        {
            await AsyncAlertFromResources("Meetings.DeleteInvitation.Error");
        }
        
        private async Task<bool> DeleteInvitationFileConfirm()
        {
            // Uses the same prompt text as the voting list delete confirmation.
            return await UserInteractionService.ConfirmAsync(
                GetText("Association.Meeting.Progress.File.DeleteConfirm"),
                string.Empty,
                GetText("YesString"),
                GetText("NoString"),
                true
            );
        }
        
        private async Task<bool> DeleteVotingListFile()
        {
            // An unsigned voting list has nothing to delete, so it reports success without a
            // server call.
            if (!Participant.VotingList.Signed) return true;

            // On failure false is returned and Participant keeps its old state;
            // DeleteVotingListFileError is the handler given with this method.
            var result = await _meetingProgressOperationService.DeleteVotingList(Participant.Id);
            
            if (!result.OperationSucceeded)
            {
                return false;
            }
            
            Participant = result.Result;
            return true;
        }
        
        private async Task DeleteVotingListFileError()
        {
            await AsyncAlertFromResources("Meetings.DeleteVotingList.Error");
        }
        
        private async Task<bool> DeleteVotingListFileConfirm()
        {
            return await UserInteractionService.ConfirmAsync(
                GetText("Association.Meeting.Progress.File.DeleteConfirm"),
                string.Empty,
                GetText("YesString"),
                GetText("NoString"),
                true
            );
        }
        
        private async Task OpenInvitationFile()
        {
            // Only a signed file has something to download, so an unsigned one makes the command
            // do nothing.
            if (!Participant.Invitation.Signed)
            {
                return;
            }
            
            await DownloadAndOpenDocumentFromId(Participant.Invitation.ParticipantFileId);
        }

        private async Task OpenVotingListFile()
        {
            if (!Participant.VotingList.Signed)
            {
                return;
            }

            await DownloadAndOpenDocumentFromId(Participant.VotingList.ParticipantFileId);
        }

        private async Task DownloadAndOpenDocumentFromId(string fileId)
        {
            // Builds a private REST url for the Organization API with the DownloadFile command and
            // the file id, then downloads through the download service.
            var result = await _downloadFileService
                .TryCheckFileAndDownload(
                    ServerUrlFactory.CreatePrivateRestUrl(
                        ApiType.Organization,
                        MeetingApiCommand.DownloadFile,
                        fileId
                    )
                );
            
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources("Meeting.GetFile.Error");
                
                return;
            }

            // The result is a local path; its file name part is passed along when opening it.
            _openFileService.OpenFile(result.Result, Path.GetFileName(result.Result));
        }
        
        private async Task UploadInvitation()
        {
            // Invitations are uploaded directly, without the answers step that voting lists need.
            await UploadFile(Participant.Invitation.ParticipantFileId);
        }

        private async Task UploadVotingList()
        {
            // The answers screen gets the participant's current answers, the offline mode and the
            // meeting type; a null result ends the flow before anything is sent.
            var votingListAnswer = (await NavigationService.Navigate<MeetingProgressAnswersViewModel,
                    ViewModelParameter, ViewModelResult>(new ViewModelParameter(new MeetingProgressAnswersViewModelParameter
                {
                    Answers = Participant.Answers,
                    Offline = Offline,
                    Type = Meeting.Type
                })))
                ?.Deserialize<List<SetParticipantAnswersData>>();

            if (votingListAnswer == null) return;
            
            // Answers are saved before the file; when saving fails the server's error key is shown
            // and no file is uploaded.
            var result = await _meetingApiService.SetParticipantAnswers(Participant.Id, votingListAnswer);
            
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.ErrorKey);
                return;
            }
            
            // The file id comes from the participant as it was before the answers were saved,
            // since that call's result is not stored.
            await UploadFile(Participant.VotingList.ParticipantFileId);
        }

        private async Task UploadFile(string fileId)
        {
            // The photos permission is requested even though files can be picked too; when it is
            // refused, the user may open settings, and in both cases the upload stops and must be
            // started again.
            if (await _customPermissionsService.PhotosPermission.RequestAsync() != PermissionStatus.Granted)
            {
                var answer = await UserInteractionService.ConfirmAsync(
                    GetText("PhotosPermissionDeniedString"),
                    string.Empty,
                    GetText("YesString"),
                    GetText("NoString"),
                    true
                );

                if (answer)
                {
                    _permissionsService.OpenSettings();
                }
                
                return;
            }
            
            var results = (await NavigationService.Navigate<ChooseMediaViewModel, ViewModelParameter, ViewModelResult>(
                    new ViewModelParameter(new ChooseMediaViewModelParameter
                    {
                        AllowFilePicking = true,
                        AllowMultipleSelection = false,
                        AllowDescription = false
                    })
                ))
                ?.Deserialize<ChooseMediaViewModelResult>();

            if (results == null) return;

            var pathToFile = string.Empty;

            // Images use the first url, files use FilePath; any other media type leaves the path
            // empty and the method returns silently.
            if (results.MediaType == Common.Enums.MediaType.Image)
            {
                pathToFile = results.Urls.FirstOrDefault();
            }
            else if (results.MediaType == Common.Enums.MediaType.File)
            {
                pathToFile = results.FilePath;
            }

            if (string.IsNullOrEmpty(pathToFile))
            {
                return;
            }

            // On success the returned participant replaces the current one, and Offline is
            // notified because _offline was written directly.
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _meetingFileUploadService
                    .UploadFile(fileId, pathToFile);

                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources("FailedUpdateFileString");
                    return;
                }

                Participant = result.Result;
                _offline = Participant.Offline;
                await RaisePropertyChanged(nameof(Offline));
            });
        }

        /// <summary>
        /// Same flow as in the answers screen; the chosen answer changes only the local item and
        /// sends nothing to the server.
        /// </summary>
        private async Task OpenQuestion(AgendaPOCO agenda)
        {
            var voteFor = (await NavigationService
                .Navigate<FullQuestionViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(agenda)))
                ?.Deserialize<bool>();

            if (!voteFor.HasValue || !agenda.CanAnswer)
            {
                return;
            }

            agenda.Answer = voteFor.Value;
        }

        private void ParticipantUpdated(object sender, MeetingParticipant participant)
        {
            // Updates for other participants on the hub are ignored.
            if (Participant.Id != participant.Id)
            {
                return;
            }

            Participant = participant;
            _offline = Participant.Offline;
            
            // Not awaited, since the event handler itself is synchronous.
            RaisePropertyChanged(nameof(Offline));
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            
            NotificationHubService.OnParticipantUpdated -= ParticipantUpdated;
        }
    }
}
