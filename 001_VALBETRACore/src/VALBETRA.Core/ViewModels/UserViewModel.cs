/*
 * Shows another user's profile: header, about text, contacts, associations and transport, and
 * offers messaging, photo viewing and contact actions. Prepare fills the header at once from the
 * navigation parameter, then Initialize starts SyncData on a background task without waiting.
 * SyncData replaces the header with fetched data and gives each of the three sections a Hidden,
 * Visible or Empty state. EmptyViewState goes from Loading to None on success, or to
 * NoInternetConnection otherwise. UserId, set in SetProfile, drives both the fetch and the chat
 * navigation, and WriteMessage reuses the stored parameter.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Comparers;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Core.ViewModels.SearchAddress;
using VALBETRA.Core.ViewModels.SystemInfo;

namespace VALBETRA.Core.ViewModels
{
    public class UserViewModel : BaseViewModel
    {
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IUserFetchService _userFetchService;
        private readonly IProfileService _profileService;
        private readonly IUserCreatorService _userCreatorService;
        private readonly IPlatformService _platformService;

        /// <summary>
        /// Raw avatar link kept apart from PhotoUrl; OpenSinglePhoto reads this field, and both
        /// SetProfile and SyncData update it.
        /// </summary>
        private string _avatarLink;
        /// <summary>
        /// Kept from Prepare for WriteMessage, which passes it to CreateUserIfNotExists; SyncData
        /// does not refresh it.
        /// </summary>
        private UserProfileViewModelParameter _userParameter;

        #region -------------- UI cached fields --------------

        private EmptyViewState _emptyViewState;

        private bool _showMessengerButton;
        private string _photoUrl;
        private string _fullName;
        private string _about;

        private RangedCollection<UserContactPOCO, UserContact> _userContacts;
        private List<UserProfileAssociationPOCO> _userAssociations;
        private List<UserProfileTransport> _userTransport;

        private ProfileInformationVisibility _contactsVisibility;
        private ProfileInformationVisibility _associationsVisibility;
        /// <summary>
        /// True only when the user hid associations but the fetch still returned some of them.
        /// </summary>
        private bool _associationsPartiallyHidden;
        private ProfileInformationVisibility _transportVisibility;

        private ProfileSelectorViewType _profileSelectorViewType;

        #endregion

        public UserViewModel(IConversationCacheService conversationCacheService,
                             IProfileService profileService,
                             IUserCreatorService userCreatorService,
                             IUserFetchService userFetchService,
                             IPlatformService platformService)
        {
            _conversationCacheService = conversationCacheService;
            _profileService = profileService;
            _userCreatorService = userCreatorService;
            _userFetchService = userFetchService;
            _platformService = platformService;

            OpenSinglePhotoCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenSinglePhoto);
            WriteMessageCommand = ServerCommandWrapperService.GetParallelCommand(WriteMessage);
            SelectUserContactCommand = ServerCommandWrapperService.GetParallelCommand<UserContactPOCO>(SelectUserContact);
            // ReloadCommand reruns the same SyncData that Initialize starts.
            ReloadCommand = ServerCommandWrapperService.GetParallelCommand(SyncData);
            SelectedViewTypeChangedCommand = ServerCommandWrapperService.GetParallelCommand<ProfileSelectorViewType>(SelectedViewTypeChanged);
        }

        #region -------------- Local properties --------------

        /// <summary>
        /// Set from the navigation parameter in SetProfile; if SetProfile got a null parameter it
        /// stays unset, and SyncData then fetches with a null id.
        /// </summary>
        private string UserId { get; set; }

        #endregion

        #region -------------- UI properties --------------

        public EmptyViewState EmptyViewState
        {
            get => _emptyViewState;
            set => SetProperty(ref _emptyViewState, value);
        }

        public bool ShowMessengerButton
        {
            get => _showMessengerButton;
            set => SetProperty(ref _showMessengerButton, value);
        }

        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        public string About
        {
            get => _about;
            set => SetProperty(ref _about, value);
        }

        public RangedCollection<UserContactPOCO, UserContact> UserContacts
        {
            get => _userContacts;
            set => SetProperty(ref _userContacts, value);
        }

        public List<UserProfileAssociationPOCO> UserAssociations
        {
            get => _userAssociations;
            set => SetProperty(ref _userAssociations, value);
        }

        public List<UserProfileTransport> UserTransport
        {
            get => _userTransport;
            set => SetProperty(ref _userTransport, value);
        }

        public ProfileInformationVisibility ContactsVisibility
        {
            get => _contactsVisibility;
            set => SetProperty(ref _contactsVisibility, value);
        }

        public ProfileInformationVisibility AssociationsVisibility
        {
            get => _associationsVisibility;
            set => SetProperty(ref _associationsVisibility, value);
        }

        public bool AssociationsPartiallyHidden
        {
            get => _associationsPartiallyHidden;
            set => SetProperty(ref _associationsPartiallyHidden, value);
        }

        public ProfileInformationVisibility TransportVisibility
        {
            get => _transportVisibility;
            set => SetProperty(ref _transportVisibility, value);
        }

        public ProfileSelectorViewType ProfileSelectorViewType
        {
            get => _profileSelectorViewType;
            set => SetProperty(ref _profileSelectorViewType, value);
        }

        public ICommand OpenSinglePhotoCommand { get; }
        public ICommand WriteMessageCommand { get; }
        public ICommand SelectUserContactCommand { get; }
        public IMvxAsyncCommand ReloadCommand { get; }
        public ICommand SelectedViewTypeChangedCommand { get; }

        #endregion

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            _userParameter = parameter.Deserialize<UserProfileViewModelParameter>();
            SetProfile(_userParameter);
        }

        public override async Task Initialize()
        {
            // The fetch is fired and forgotten, so Initialize finishes without waiting for the
            // network, and the sync starts on a thread-pool thread.
            _ = Task.Run(async () =>
            {
                await SyncData();
            });
        }

        private void SetProfile(UserProfileViewModelParameter userParameter)
        {
            if (userParameter == null)
                return;

            // Hides the message button on the user's own profile; with no profile loaded,
            // Profile?.Id is null and the button shows for any non-null id.
            ShowMessengerButton = userParameter.Id != _profileService.Profile?.Id;

            _avatarLink = userParameter.AvatarLink;

            UserId = userParameter.Id;
            PhotoUrl = userParameter.AvatarLink;
            // FirstName "First" and LastName "Last" give "First Last"; a null last name leaves a
            // trailing space.
            FullName = $"{userParameter.FirstName} {userParameter.LastName}";
        }

        #region -------------- Synching and loading data --------------

        protected override async Task SyncData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Set inside the wrapped body so the view shows loading on every sync, including
                // reloads through ReloadCommand.
                EmptyViewState = EmptyViewState.Loading;

                var result = await _userFetchService.GetAndUpdateOpenUserProfile(UserId);

                if (!result.OperationSucceeded)
                {
                    EmptyViewState = EmptyViewState.NoInternetConnection;
                    return;
                }

                // Header fields are overwritten with fetched values, replacing what SetProfile
                // took from the parameter.
                EmptyViewState = EmptyViewState.None;

                _avatarLink = result.Result.AvatarLink;
                PhotoUrl = _avatarLink;
                FullName = $"{result.Result.UserName.FirstName} {result.Result.UserName.LastName}";
                About = result.Result.About;

                #region -------------- If contacts are hidden --------------

                // Contacts and transport follow the same rule: the hidden flag wins, then a
                // non-empty list is shown, and a null or empty list gives Empty. A list that is
                // not shown is cleared in place, and ?. covers a list that was never filled.
                if (result.Result.ContactsHidden)
                {
                    ContactsVisibility = ProfileInformationVisibility.Hidden;
                    UserContacts?.Clear();
                }
                else if (result.Result.Contacts?.Count > 0)
                {
                    // A new collection is built with UserContactsComparer on each successful sync
                    // rather than updating the old one.
                    UserContacts = new RangedCollection<UserContactPOCO, UserContact>(result.Result.Contacts,
                                                                                      UserContactsComparer.Instance);
                    ContactsVisibility = ProfileInformationVisibility.Visible;
                }
                else
                {
                    ContactsVisibility = ProfileInformationVisibility.Empty;
                    UserContacts?.Clear();
                }

                #endregion

                #region -------------- If associations are hidden --------------

                // Reset on every sync so a previous partial state does not carry over once
                // associations are no longer hidden.
                AssociationsPartiallyHidden = false;
                if (result.Result.AssociationsHidden)
                {
                    // Associations differ from the other sections: if they are hidden yet some
                    // still came back, for example 2 items, they are shown as Visible and flagged
                    // as partially hidden. Only a hidden flag with no items gives Hidden.
                    if (result.Result.Associations != null && result.Result.Associations.Count != 0)
                    {
                        AssociationsVisibility = ProfileInformationVisibility.Visible;
                        UserAssociations = result.Result.Associations?.Select(x => new UserProfileAssociationPOCO(x))
                                                                      .ToList();
                        AssociationsPartiallyHidden = true;
                    }
                    else
                    {
                        AssociationsVisibility = ProfileInformationVisibility.Hidden;
                        UserAssociations?.Clear();
                    }
                }
                else if (result.Result.Associations?.Count > 0)
                {
                    UserAssociations = result.Result.Associations.Select(x => new UserProfileAssociationPOCO(x)).ToList();
                    AssociationsVisibility = ProfileInformationVisibility.Visible;
                }
                else
                {
                    AssociationsVisibility = ProfileInformationVisibility.Empty;
                    UserAssociations?.Clear();
                }

                #endregion

                #region -------------- If transport are hidden  --------------

                if (result.Result.TransportHidden)
                {
                    TransportVisibility = ProfileInformationVisibility.Hidden;
                    UserTransport?.Clear();
                }
                else if (result.Result.Transport?.Count > 0)
                {
                    // The fetched list is assigned as it is, without the POCO wrapping that
                    // associations get.
                    UserTransport = result.Result.Transport;
                    TransportVisibility = ProfileInformationVisibility.Visible;
                }
                else
                {
                    TransportVisibility = ProfileInformationVisibility.Empty;
                    UserTransport?.Clear();
                }

                #endregion
            });

            // Reached after the wrapper returns; if the body never got past Loading, the state
            // becomes NoInternetConnection so the view does not stay in Loading.
            if (EmptyViewState == EmptyViewState.Loading)
                EmptyViewState = EmptyViewState.NoInternetConnection;
        }

        #endregion

        #region -------------- Command implementation --------------

        private async Task OpenSinglePhoto()
        {
            // With no avatar link the command does nothing and opens no full-screen view.
            if (string.IsNullOrEmpty(_avatarLink))
                return;

            await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(_avatarLink));
        }

        private async Task WriteMessage()
        {
            // A false result from CreateUserIfNotExists stops here with an alert, before the
            // conversation id is looked up.
            if (!await _userCreatorService.CreateUserIfNotExists(_userParameter))
            {
                await AsyncAlertFromResources("CouldntAddUser");
                return;
            }

            // The personal conversation id for this UserId comes from the cache service and is
            // sent with the member id in a ChatParameter.
            var conversationId = await _conversationCacheService.GetPersonalConversationId(UserId);

            await NavigationService.Navigate<ChatViewModel, ViewModelParameter>(new ViewModelParameter(new ChatParameter
            {
                ConversationId = conversationId,
                MemberId = UserId
            }));
        }

        private void SelectedViewTypeChanged(ProfileSelectorViewType value)
        {
            ProfileSelectorViewType = value;
        }

        private void SelectUserContact(UserContactPOCO item)
        {
            // Blank contact values are ignored. EMAIL opens mail, and every other type is treated
            // as a phone number and passed through RawPhoneNumber before calling.
            if (string.IsNullOrWhiteSpace(item.Value))
                return;

            if (item.Type == UserContactType.EMAIL)
            {
                _platformService.SendEmail(item.Value);
                return;
            }

            _platformService.Call(item.Value.RawPhoneNumber());
        }

        #endregion
    }
}
