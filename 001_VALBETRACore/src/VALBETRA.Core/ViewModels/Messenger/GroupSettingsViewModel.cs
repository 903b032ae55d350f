/*
 * Backs the settings screen of a group conversation. Prepare reads the conversation id and owner
 * from the navigation parameter, and Initialize then loads cached group settings into bindable
 * properties (name, avatar link, member count, notification flag, admin id) and resolves the edit
 * and delete permissions. Every service call is keyed on ConversationId, so Prepare must run
 * before Initialize or any command. Commands cover saving, which first uploads a newly picked
 * image, toggling notifications with rollback, deleting, clearing, the photo action menu and the
 * member list. A notification hub event, subscribed in the constructor and removed in OnDestroy,
 * keeps the member count current while the screen is open.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using MvvmCross.Commands;
using VALBETRA.Core.Units.Files.Models;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Messenger
{
    /// <summary>
    /// Extends the file-picker base so the photo picker (OpenPickerCommand) hands its result back
    /// through PhotoTaken.
    /// </summary>
    public class GroupSettingsViewModel : BaseFilePickerViewModel
    {
        private readonly IConversationNotificationSettingsService _conversationNotificationSettingsService;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IConversationClearService _conversationClearService;
        private readonly IDeleteConversationService _deleteConversationService;
        private readonly IFilesSendService _filesSendService;
        private readonly IConversationSettingsService _conversationSettingsService;
        private readonly IProfileService _profileService;
        private readonly INotificationHubService _notificationHubService;

        /// <summary>
        /// Set only in Initialize from cached settings. Until then it holds the enum's default
        /// value, which SetCanDeleteGroup, SetCanEditGroup, DeleteConversationConfirm and
        /// ShowGroupMembers all read.
        /// </summary>
        private ConversationType _conversationType;

        /// <summary>
        /// Backs LogoLink. It holds the stored avatar link, a newly picked image set by PhotoTaken,
        /// or an empty string after DeletePhoto. SaveGroupSettings tests it with IsImage to decide
        /// whether to upload it first.
        /// </summary>
        private string _logoId;
        private bool _notificationEnabled;
        private string _participantsString;
        private int _participantsCount;
        private string _groupName;

        /// <summary>
        /// Both flags are true for CUSTOM conversations; otherwise the settings service decides.
        /// They stay false if Initialize found no cached settings.
        /// </summary>
        private bool _canDeleteGroup;
        private bool _canEditGroup;

        public GroupSettingsViewModel(IConversationNotificationSettingsService conversationNotificationSettingsService,
            IConversationCacheService conversationCacheService,
            IConversationClearService conversationClearService,
            IDeleteConversationService deleteConversationService,
            IFilesSendService filesSendService,
            IConversationSettingsService conversationSettingsService,
            IProfileService profileService,
            INotificationHubService notificationHubService)
        {
            _conversationNotificationSettingsService = conversationNotificationSettingsService;
            _conversationCacheService = conversationCacheService;
            _conversationClearService = conversationClearService;
            _deleteConversationService = deleteConversationService;
            _filesSendService = filesSendService;
            _conversationSettingsService = conversationSettingsService;
            _profileService = profileService;

            _notificationHubService = notificationHubService;
            // This subscription is paired with the unsubscribe in OnDestroy. Without that removal,
            // the hub would keep a reference to a closed screen and keep updating it.
            _notificationHubService.OnGroupMembersChanged += OnGroupMembersChanged;

            // Saving runs under the busy wrapper, with SaveGroupSettingsPreCheck and
            // SaveGroupSettingsError given alongside. SaveGroupSettings reports false for a failed
            // upload or a failed update.
            SaveGroupSettingsCommand
                = ServerCommandWrapperService.GetWithBusyCommand(SaveGroupSettings,
                                                                 SaveGroupSettingsPreCheck,
                                                                 SaveGroupSettingsError);

            // The notification toggle handles its own failure by reverting the flag, so no error
            // delegate is passed.
            ChangeNotificationCommand = ServerCommandWrapperService.GetParallelCommand(ChangeNotification);

            DeleteConversationCommand
                = ServerCommandWrapperService.GetWithBusyCommand(DeleteConversation,
                                                                 DeleteConversationConfirm,
                                                                 DeleteConversationError);

            ClearConversationCommand
                = ServerCommandWrapperService.GetWithBusyCommand(ClearConversation,
                                                                 ClearConversationConfirm,
                                                                 ClearConversationError);

            ChangePhotoCommand = ServerCommandWrapperService.GetParallelCommand(ChangePhoto);
            // Uses the blocked parallel variant. ChangePhoto both executes this command directly
            // and offers it as a selector entry.
            OpenSinglePhotoCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenSinglePhoto);
            // Private. It is reached only as the "delete photo" entry of the selector built in
            // ChangePhoto.
            DeletePhotoCommand = ServerCommandWrapperService.GetParallelCommand(DeletePhoto);

            ShowGroupMembersCommand = ServerCommandWrapperService.GetParallelCommand(ShowGroupMembers);
        }

        /// <summary>
        /// Becomes true only after DeleteConversation succeeds, just before the screen closes.
        /// </summary>
        public bool IsDeleting { get; set; }
        public ConversationOwnerType? ConversationOwnerType { get; set; }
        public string ConversationOwnerId { get; set; }
        public string ConversationId { get; set; }
        /// <summary>
        /// ShowGroupMembers compares this with the current profile id to set IsAdmin for the member
        /// list.
        /// </summary>
        public string AdminUserId { get; set; }

        public string LogoLink
        {
            get => _logoId;
            set => SetProperty(ref _logoId, value);
        }

        public bool NotificationEnabled
        {
            get => _notificationEnabled;
            set => SetProperty(ref _notificationEnabled, value);
        }

        public string ParticipantsString
        {
            get => _participantsString;
            set => SetProperty(ref _participantsString, value);
        }

        public int ParticipantsCount
        {
            get => _participantsCount;
            set => SetProperty(ref _participantsCount, value);
        }

        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }

        public bool CanDeleteGroup
        {
            get => _canDeleteGroup;
            set => SetProperty(ref _canDeleteGroup, value);
        }

        public bool CanEditGroup
        {
            get => _canEditGroup;
            set => SetProperty(ref _canEditGroup, value);
        }

        public ICommand SaveGroupSettingsCommand { get; }
        public ICommand ChangeNotificationCommand { get; }
        public ICommand DeleteConversationCommand { get; }
        public ICommand ClearConversationCommand { get; }
        public ICommand ChangePhotoCommand { get; }
        public ICommand OpenSinglePhotoCommand { get; }
        public IMvxCommand ShowGroupMembersCommand { get; }

        private ICommand DeletePhotoCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The parameter must carry a GroupSettingsParameter. The three values copied from it
            // are the only setup before Initialize.
            var groupParameters = parameter.Deserialize<GroupSettingsParameter>();

            ConversationId = groupParameters.ConversationId;
            ConversationOwnerType = groupParameters.ConversationOwnerType;
            ConversationOwnerId = groupParameters.ConversationOwnerId;
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                GroupSettingsView settings = await _conversationCacheService.GetGroupSettings(ConversationId);

                // When nothing is cached, every property keeps its default and both permission
                // flags stay false. As a result, saving is refused by the pre-check and the photo
                // menu only opens the viewer if a logo exists.
                if (settings == null)
                    return;
            
                LogoLink = settings.AvatarLink;
                GroupName = settings.Name;
                _conversationType = settings.ConversationType;
                ParticipantsCount = settings.MembersCount;
                // Produces the count followed by the localized word, e.g. 5 members gives "5 "
                // plus the "ParticipantsString" text. OnGroupMembersChanged builds the same
                // format, so the two must stay in step.
                ParticipantsString = $"{ParticipantsCount} {GetText("ParticipantsString")}";
                NotificationEnabled = settings.Notification;
                AdminUserId = settings.AdminUserId;

                // Runs after _conversationType is assigned, because both permission checks branch
                // on it. The two calls are awaited one after the other.
                await SetCanDeleteGroup();
                await SetCanEditGroup();
            });
        }

        private async Task SetCanDeleteGroup()
        {
            // CUSTOM conversations skip the server check and are always deletable from this
            // screen.
            if(_conversationType == ConversationType.CUSTOM)
            {
                CanDeleteGroup = true;
                return;
            }

            CanDeleteGroup = await _conversationSettingsService.CanDeleteGroup(ConversationId);
        }

        /// <summary>
        /// Replaces the avatar only in memory. Nothing is uploaded until SaveGroupSettings runs.
        /// </summary>
        protected override void PhotoTaken(string url)
        {
            LogoLink = url;
        }

        private async Task SetCanEditGroup()
        {
            if (_conversationType == ConversationType.CUSTOM)
            {
                CanEditGroup = true;
                return;
            }

            CanEditGroup = await _conversationSettingsService.CanEditGroup(ConversationId);
        }

        private void OnGroupMembersChanged(object sender, ConversationMembersChanged conversationMembersChanged)
        {
            // The hub raises this event for every conversation, so changes for other conversations
            // are ignored.
            if (conversationMembersChanged.ConversationId != ConversationId)
                return;

            ParticipantsCount = conversationMembersChanged.MembersCount;
            ParticipantsString = $"{ParticipantsCount} {GetText("ParticipantsString")}";
        }

        private async Task<bool> SaveGroupSettings()
        {
            string avatarLink;

            // A newly picked image is uploaded first and the returned server link is saved. Any
            // other value, such as the existing link or the empty string left by DeletePhoto, is
            // sent as it is.
            if (LogoLink.IsImage())
            {
                var sendResult = await _filesSendService.AttemptSendFileToServer(LogoLink);

                if (!sendResult.OperationSucceeded)
                    return false;

                avatarLink = sendResult.Result.Link;
            }
            else
                avatarLink = LogoLink;
            
            bool updateResult = await _conversationSettingsService.UpdateConversationSettings(ConversationId, avatarLink, GroupName);
            
            if (!updateResult)
                return false;

            // The screen closes only after the update succeeds. On failure it stays open with the
            // edits intact.
            await NavigationService.Close(this);
            
            return true;
        }

        private async Task<bool> SaveGroupSettingsPreCheck()
        {
            // Users without edit rights are stopped silently, with no alert.
            if (!CanEditGroup)
                return false;

            // Whitespace-only names such as "   " count as empty and trigger the alert.
            if (string.IsNullOrWhiteSpace(GroupName))
            {
                await AsyncAlertFromResources(GetText("GroupNameCouldntBeEmpty"));
                return false;
            }

            return true;
        }

        private async Task SaveGroupSettingsError()
        {
            await AsyncAlertFromResources(GetText("CouldntUpdateGroupSettings"));
        }

        private async Task ChangeNotification()
        {
            // The flag is flipped optimistically so the switch responds at once. If the service
            // returns false, it is flipped back; e.g. true goes to false, the call fails, and it
            // returns to true.
            NotificationEnabled = !NotificationEnabled;

            var result = await _conversationNotificationSettingsService.UpdateNotificationInConversation(ConversationId, NotificationEnabled);

            if (!result)
                NotificationEnabled = !NotificationEnabled;
        }

        private async Task<bool> DeleteConversation()
        {
            bool deleteResult = await _deleteConversationService.DeleteConversation(ConversationId);

            if (!deleteResult)
                return false;

            // Set only on success and before Close, so the flag already reads true while the
            // screen is closing.
            IsDeleting = true;

            await NavigationService.Close(this);

            return true;
        }

        private async Task<bool> DeleteConversationConfirm()
        {
            // Re-asks the server at tap time for non-CUSTOM groups instead of trusting the
            // CanDeleteGroup value cached by Initialize. The yes/no dialog is shown only if that
            // check passes.
            if(_conversationType != ConversationType.CUSTOM &&
               !await _conversationSettingsService.CanDeleteGroup(ConversationId))
            {
                await AsyncAlertFromResources("SYSTEM_GROUP_CAN_NOT_BE_DELETED");
                return false;
            }

            return await UserInteractionService.ConfirmAsync(GetText("AreYouSureYouWantToDeleteGroupString"),
                                                             string.Empty,
                                                             GetText("YesString"),
                                                             GetText("NoString"));
        }

        private async Task DeleteConversationError()
        {
            await AsyncAlertFromResources(GetText("CouldntRemoveChat"));
        }

        /// <summary>
        /// Unlike delete, a successful clear keeps the screen open and confirms with an alert.
        /// </summary>
        private async Task<bool> ClearConversation()
        {
            var clearResult = await _conversationClearService.ClearConversation(ConversationId);

            if (!clearResult)
                return false;
            
            await AsyncAlertFromResources(GetText("GroupCleared"));

            return true;
        }

        private async Task<bool> ClearConversationConfirm()
        {
            return await UserInteractionService.ConfirmAsync(GetText("AreYouSureYouWantToClearGroupString"),
                                                             string.Empty,
                                                             GetText("YesString"),
                                                             GetText("NoString"));
        }

        private async Task ClearConversationError()
        {
            await AsyncAlertFromResources("CouldntClearChat");
        }

        private void ChangePhoto()
        {
            // Four outcomes. Without edit rights and with no logo, nothing happens. Without edit
            // rights but with a logo, the photo opens full screen. With edit rights and no logo,
            // the picker opens directly. With edit rights and a logo, a three-entry selector is
            // shown.
            if (!CanEditGroup && string.IsNullOrEmpty(LogoLink))
                return;

            if (!CanEditGroup)
            {
                OpenSinglePhotoCommand.Execute(null);
                return;
            }

            if(string.IsNullOrEmpty(LogoLink))
            {
                OpenPickerCommand.Execute(null);
                return;
            }

            // The entry Ids 0, 1 and 2 follow the order pick, show, delete. Each entry carries the
            // command to run.
            var selectors = new System.Collections.Generic.List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = GetText("SelectNewPhotoString"),
                    Id = 0,
                    Command = OpenPickerCommand
                },
                new SelectorItem
                {
                    Text = GetText("ShowPhotoString"),
                    Id = 1,
                    Command = OpenSinglePhotoCommand
                },
                new SelectorItem
                {
                    Text = GetText("DeletePhotoString"),
                    Id = 2,
                    Command = DeletePhotoCommand
                }
            };
            // The chosen SelectorItem is handed to MakeChoose. The last two arguments are the
            // localized title and cancel text.
            UserInteractionService.Selector(selectors,
                                            (selector) => MakeChoose(selector),
                                            GetText("ChooseActionString"),
                                            GetText("CancelString"));
        }

        private async Task OpenSinglePhoto()
        {
            // Guards the direct call from ChangePhoto and the selector entry alike, so no viewer
            // opens for an empty link.
            if (string.IsNullOrEmpty(LogoLink))
                return;

            await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(LogoLink));
        }

        private void DeletePhoto()
        {
            // Clears the avatar only locally. SaveGroupSettings then sends the empty link as the
            // new avatar.
            LogoLink = string.Empty;
        }

        private async Task ShowGroupMembers()
        {
            // The member list receives the conversation type loaded in Initialize. IsAdmin uses a
            // null-conditional profile lookup, so a missing profile does not throw.
            await NavigationService.Navigate<GroupMembersViewModel, ViewModelParameter>(new ViewModelParameter(new GroupMembersViewModelParameter
            {
                ConversationId = ConversationId,
                IsAdmin = AdminUserId == _profileService.Profile?.Id,
                ConversationOwnerId = ConversationOwnerId,
                ConversationOwnerType = ConversationOwnerType,
                ConversationType = _conversationType
            }));
        }

        public override void OnDestroy()
        {
            // Unsubscribes before base teardown so no member-count update reaches a destroyed view
            // model.
            _notificationHubService.OnGroupMembersChanged -= OnGroupMembersChanged;

            base.OnDestroy();
        }
    }
}
