/*
 * Lets the user choose who may see one category of profile data, picked by PrivacyType: only
 * themselves, all their groups, or a chosen list of groups. Prepare deserializes a PrivacyPOCO
 * that serves as the single working copy. Each option command rewrites its PrivacyValue and
 * GroupIds through SetSelectedValue, then calls UpdatePrivacy. UpdatePrivacy refreshes the
 * group-name text, sends the setting to the privacy API and, on success, publishes an
 * UpdatePrivacyMessage built from that same field. For each of the three handled values,
 * SetSelectedValue sets exactly one of the three selected flags true, so they drive a one-of-three
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.Messages;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings
{
    public class PrivacySettingsSelectPrivacyValueViewModel : BaseViewModel
    {
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IPrivacyApiService _privacyApiService;

        /// <summary>
        /// Every command mutates this field in place, and this field is what gets passed to the
        /// published UpdatePrivacyMessage.
        /// </summary>
        private PrivacyPOCO _parameter;

        private PrivacyType _privacyType;
        private string _selectedGroupsText;

        private string _mainTitle;
        private string _subTitle;

        private bool _onlyMeSelected;
        private bool _myGroupsSelected;
        private bool _selectedGroupsSelected;

        public PrivacySettingsSelectPrivacyValueViewModel(
            IConversationCacheService conversationCacheService,
            IPrivacyApiService privacyApiService)
        {
            _conversationCacheService = conversationCacheService;
            _privacyApiService        = privacyApiService;

            // Each of the three option commands changes the local selection first and then calls
            // UpdatePrivacy.
            SelectAllMyGroupsCommand     = ServerCommandWrapperService.GetParallelCommand(SelectAllMyGroups);
            SelectGroupsFromListCommand  = ServerCommandWrapperService.GetParallelCommand(SelectGroupsFromList);
            OnlyMeCommand                = ServerCommandWrapperService.GetParallelCommand(OnlyMe);
        }

        // properties
        public PrivacyType PrivacyType
        {
            get => _privacyType;
            set => SetProperty(ref _privacyType, value);
        }

        public string SelectedGroupsText
        {
            get => _selectedGroupsText;
            set => SetProperty(ref _selectedGroupsText, value);
        }

        public string MainTitle
        {
            get => _mainTitle;
            set => SetProperty(ref _mainTitle, value);
        }

        public string SubTitle
        {
            get => _subTitle;
            set => SetProperty(ref _subTitle, value);
        }

        public bool OnlyMeSelected
        {
            get => _onlyMeSelected;
            set => SetProperty(ref _onlyMeSelected, value);
        }

        public bool MyGroupsSelected
        {
            get => _myGroupsSelected;
            set => SetProperty(ref _myGroupsSelected, value);
        }

        public bool SelectedGroupsSelected
        {
            get => _selectedGroupsSelected;
            set => SetProperty(ref _selectedGroupsSelected, value);
        }

        // commands
        public ICommand SelectAllMyGroupsCommand { get; }
        public ICommand SelectGroupsFromListCommand { get; }
        public ICommand OnlyMeCommand { get; }

        // lifecycle
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            _parameter = parameter.Deserialize<PrivacyPOCO>();

            // PrivacyType and the titles are set first, and then SetSelectedValue normalizes the
            // saved data. For example, a saved ONLY_ME value that still carries GroupIds has them
            // cleared to null here.
            PrivacyType = _parameter.PrivacyType;
            SetTitles();
            SetSelectedValue(_parameter.PrivacyValue);
        }

        /// <summary>
        /// Only SELECTED_GROUPS needs a cache lookup for group names; any other saved value just
        /// clears the text.
        /// </summary>
        public override async Task Initialize()
        {
            await SetGroupNames();
        }

        // helpers
        private void SetSelectedValue(PrivacyValue value)
        {
            // The value is written into _parameter first, so the POCO and the flags agree. A value
            // outside the three cases updates the POCO but leaves the flags unchanged.
            _parameter.PrivacyValue = value;

            switch (value)
            {
                case PrivacyValue.ONLY_ME:
                {
                    OnlyMeSelected                = true;
                    MyGroupsSelected              = false;
                    SelectedGroupsSelected        = false;
                    // The values that need no list clear GroupIds. SELECTED_GROUPS keeps whatever
                    // ids are already there, so callers must set GroupIds before choosing it.
                    _parameter.GroupIds = null;
                    break;
                }
                case PrivacyValue.MY_GROUPS:
                {
                    OnlyMeSelected                = false;
                    MyGroupsSelected              = true;
                    SelectedGroupsSelected        = false;
                    _parameter.GroupIds = null;
                    break;
                }
                case PrivacyValue.SELECTED_GROUPS:
                {
                    OnlyMeSelected                = false;
                    MyGroupsSelected              = false;
                    SelectedGroupsSelected        = true;
                    break;
                }
            }
        }

        private void SetTitles()
        {
            // Each known type gets a pair of text resources. Any other type clears Title and
            // leaves MainTitle and SubTitle as they were.
            switch (_parameter.PrivacyType)
            {
                case PrivacyType.CONTACTS:
                {
                    MainTitle = GetText("PrivacyContactInfoString");
                    SubTitle  = GetText("InfoOnAccessToContactSubTitle");
                    break;
                }
                case PrivacyType.ADDRESS:
                {
                    MainTitle = GetText("PrivacyAssociationInfoString");
                    SubTitle = GetText("InfoOnAccessToAssiciationSubTitle");
                    break;
                }
                case PrivacyType.CAR:
                {
                    MainTitle = GetText("PrivacyTransportInfoString");
                    SubTitle = GetText("Profile.Privacy.InfoOnAccessToTransportsSubTitle");
                    break;
                }
                default:
                {
                    Title = string.Empty;
                    break;
                }
            }
        }

        private async Task SetGroupNames()
        {
            // If _parameter is null, the value counts as not SELECTED_GROUPS and the text is
            // cleared.
            if (_parameter?.PrivacyValue != PrivacyValue.SELECTED_GROUPS)
            {
                SelectedGroupsText = string.Empty;
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result = await _conversationCacheService.GetGroupNamesByIds(_parameter.GroupIds);

                // An empty lookup returns early and leaves the previous SelectedGroupsText in
                // place.
                if (result.Count == 0)
                    return;

                // Names go one per line; for example, groups "A" and "B" give "A\nB".
                SelectedGroupsText = string.Join("\n", result.Select(x => x.GroupName));
            });
        }

        // commands
        private async Task SelectAllMyGroups()
        {
            SetSelectedValue(PrivacyValue.MY_GROUPS);
            await UpdatePrivacy();
        }

        /// <summary>
        /// Opens the group picker with the current ids and reads its result back as a list of id
        /// strings.
        /// </summary>
        private async Task SelectGroupsFromList()
        {
            var parameter = new ViewModelParameter(_parameter.GroupIds);
            var result    = await NavigationService.Navigate<PrivacySettingsSelectGroupViewModel, ViewModelParameter, ViewModelResult>(parameter);

            var selectedGroups = result?.Deserialize<List<string>>();
            // If nothing comes back, only the selected-groups flag is cleared. _parameter and the
            // other flags stay unchanged, and no update is sent.
            if (selectedGroups == null)
            {
                SelectedGroupsSelected = false;
                return;
            }

            // The ids are stored before SetSelectedValue because its SELECTED_GROUPS branch does
            // not touch GroupIds. An empty but non-null list is accepted and sent.
            _parameter.GroupIds = selectedGroups;
            SetSelectedValue(PrivacyValue.SELECTED_GROUPS);

            await UpdatePrivacy();
        }

        private async Task OnlyMe()
        {
            SetSelectedValue(PrivacyValue.ONLY_ME);
            await UpdatePrivacy();
        }

        /// <summary>
        /// By the time this runs, the local selection has already changed. On failure, an alert is
        /// shown but _parameter and the flags keep the new value, and no message is published.
        /// </summary>
        private async Task UpdatePrivacy()
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // The group text is refreshed before the request, so the display follows the local
                // choice even if the server call fails.
                await SetGroupNames();

                var activeLoginResult = await _privacyApiService.ChangePrivacy(new Privacy
                {
                    PrivacyType  = _parameter.PrivacyType,
                    PrivacyValue = _parameter.PrivacyValue,
                    GroupIds = _parameter.GroupIds
                });

                if (!activeLoginResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotUpdatePrivacySettings");
                    return;
                }

                // The messenger is resolved from the IoC container when it is needed. The message
                // carries _parameter and this view model as sender.
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new UpdatePrivacyMessage(_parameter, this));
            });
        }
    }
}
