/*
 * Shows three privacy settings, each with a readable label for its value: contacts, address
 * (exposed as AssociationsPrivacy) and car (exposed as TransportPrivacy). Prepare receives a list
 * of Privacy records. Initialize wraps the first record of each type in a PrivacyPOCO and fills
 * its label, looking up group names in the conversation cache when the value is a set of selected
 * groups. Tapping a row opens the value picker for that setting. Edits come back as
 * UpdatePrivacyMessage, which replaces the matching property and rebuilds its label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.Messages;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings
{
    public class PrivacySettingsViewModel : BaseViewModel
    {
        private readonly IConversationCacheService _conversationCacheService;

        /// <summary>
        /// This is null when no parameter was passed. In that case SetPrivacy does nothing and all
        /// three properties stay null.
        /// </summary>
        private List<Privacy> _privacyParameter;

        private PrivacyPOCO _contactsPrivacy;
        private PrivacyPOCO _associationsPrivacy;
        private PrivacyPOCO _transportPrivacy;

        public PrivacySettingsViewModel(
            IConversationCacheService conversationCacheService)
        {
            _conversationCacheService = conversationCacheService;

            // The edited setting arrives through this message, not through a navigation result.
            // The subscription is stored in Subscriptions, and SelectionChangedCommand routes row
            // taps to SelectionChanged.
            Subscriptions.Add(Messenger.Subscribe<UpdatePrivacyMessage>(async msg =>
            {
                await PrivacyUpdated(msg.Privacy);
            }));

            // Commands
            SelectionChangedCommand = ServerCommandWrapperService.GetParallelCommand<PrivacyType>(SelectionChanged);
        }

        // properties
        public PrivacyPOCO ContactsPrivacy
        {
            get => _contactsPrivacy;
            set => SetProperty(ref _contactsPrivacy, value);
        }

        public PrivacyPOCO AssociationsPrivacy
        {
            get => _associationsPrivacy;
            set => SetProperty(ref _associationsPrivacy, value);
        }

        public PrivacyPOCO TransportPrivacy
        {
            get => _transportPrivacy;
            set => SetProperty(ref _transportPrivacy, value);
        }

        // commands
        public ICommand SelectionChangedCommand { get; }

        // lifecycle
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            _privacyParameter = parameter?.Deserialize<List<Privacy>>();
        }

        public override async Task Initialize()
        {
            await SetPrivacy();
        }

        // helpers
        private async Task SelectionChanged(PrivacyType privacyType)
        {
            PrivacyPOCO clickedItem = null;

            // ADDRESS maps to AssociationsPrivacy and CAR maps to TransportPrivacy. Any other type
            // leaves clickedItem null.
            switch (privacyType)
            {
                case PrivacyType.ADDRESS:
                {
                    clickedItem = AssociationsPrivacy;
                    break;
                }
                case PrivacyType.CONTACTS:
                {
                    clickedItem = ContactsPrivacy;
                    break;
                }
                case PrivacyType.CAR:
                {
                    clickedItem = TransportPrivacy;
                    break;
                }
            }

            // This covers an unknown type and a property not set yet, for example when Prepare
            // received no list.
            if (clickedItem == null)
                return;

            // The picker gets the current POCO. Its outcome is not read here; it comes back
            // through UpdatePrivacyMessage.
            await NavigationService.Navigate<PrivacySettingsSelectPrivacyValueViewModel, ViewModelParameter>(new ViewModelParameter(clickedItem));
        }

        private async Task SetPrivacy()
        {
            if (_privacyParameter == null)
                return;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // FirstOrDefault takes the first record of each type, so later duplicates in the
                // list are ignored.
                ContactsPrivacy = new PrivacyPOCO(_privacyParameter.FirstOrDefault(x => x.PrivacyType == PrivacyType.CONTACTS));
                // The label is filled after the property is assigned, on the same object.
                await SetValueNames(ContactsPrivacy);

                AssociationsPrivacy = new PrivacyPOCO(_privacyParameter.FirstOrDefault(x => x.PrivacyType == PrivacyType.ADDRESS));
                await SetValueNames(AssociationsPrivacy);

                TransportPrivacy = new PrivacyPOCO(_privacyParameter.FirstOrDefault(x => x.PrivacyType == PrivacyType.CAR));
                await SetValueNames(TransportPrivacy);
            });
        }

        private async Task SetValueNames(PrivacyPOCO value)
        {
            // A value outside these four cases leaves TextPrivacyValue unchanged.
            switch (value.PrivacyValue)
            {
                case PrivacyValue.ONLY_ME:
                    {
                        value.TextPrivacyValue = GetText("OnlyMeString");
                        break;
                    }
                case PrivacyValue.MY_ASSOCIATION:
                    {
                        value.TextPrivacyValue = GetText("MyHouseString");
                        break;
                    }
                case PrivacyValue.MY_GROUPS:
                    {
                        value.TextPrivacyValue = GetText("MyGroupString");
                        break;
                    }
                case PrivacyValue.SELECTED_GROUPS:
                    {
                        // Only SELECTED_GROUPS needs the cache, since its label lists each group
                        // by name.
                        var groupNames = await _conversationCacheService.GetGroupNamesByIds(value.GroupIds);

                        // Example: groups named A and B give the SelectedGroupsString text
                        // followed by ": A, B".
                        value.TextPrivacyValue = GetText("SelectedGroupsString") + ": " + string.Join(", ", groupNames.Select(x => x.GroupName));
                        break;
                    }
            }
        }

        private async Task PrivacyUpdated(PrivacyPOCO privacy)
        {
            // For an unrecognized type no property is replaced, but the message object's label is
            // still rebuilt below.
            switch (privacy.PrivacyType)
            {
                case PrivacyType.CONTACTS:
                    {
                        ContactsPrivacy = privacy;
                        break;
                    }
                case PrivacyType.ADDRESS:
                    {
                        AssociationsPrivacy = privacy;
                        break;
                    }
                case PrivacyType.CAR:
                    {
                        TransportPrivacy = privacy;
                        break;
                    }
            }

            // The label is computed on the received object, which is now also the stored property
            // for known types.
            await SetValueNames(privacy);
        }
    }
}
