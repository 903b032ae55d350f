using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    [Collection(ProfileCollection.Name)]
    public class PrivacyTests
    {
        private static ProfileHost Start(bool answersSaves = true)
        {
            var host = ProfileHost.Start();
            ProfileHost.Use<IConversationCacheService>((m, a) => m.Name == nameof(IConversationCacheService.GetGroupNamesByIds)
                ? Task.FromResult(((List<string>)a[0] ?? new List<string>()).Select(x => new GroupNameView { GroupId = x, GroupName = "Group " + x }).ToList())
                : Edge.Neutral(m.ReturnType));
            if (answersSaves)
            {
                host.Answer("Privacy", 200);
            }

            return host;
        }

        private static async Task<PrivacySettingsSelectPrivacyValueViewModel> OpenValue(ProfileHost host, PrivacyValue value, params string[] groups)
        {
            await host.Navigation.Navigate<PrivacySettingsSelectPrivacyValueViewModel, ViewModelParameter>(new ViewModelParameter(
                new PrivacyPOCO { PrivacyType = PrivacyType.CONTACTS, PrivacyValue = value, GroupIds = groups.ToList() }));
            return await host.WaitShown<PrivacySettingsSelectPrivacyValueViewModel>();
        }

        [Fact]
        public async Task Choosing_only_me_drops_the_groups_saves_and_updates_the_settings_screen()
        {
            var host = Start();
            await host.Navigation.Navigate<PrivacySettingsViewModel, ViewModelParameter>(new ViewModelParameter(new List<Privacy>
            {
                new Privacy { PrivacyType = PrivacyType.CONTACTS, PrivacyValue = PrivacyValue.SELECTED_GROUPS, GroupIds = new List<string> { "g1" } },
                new Privacy { PrivacyType = PrivacyType.ADDRESS, PrivacyValue = PrivacyValue.MY_GROUPS },
                new Privacy { PrivacyType = PrivacyType.CAR, PrivacyValue = PrivacyValue.ONLY_ME }
            }));
            var settings = await host.WaitShown<PrivacySettingsViewModel>();
            await host.Until(() => settings.ContactsPrivacy?.TextPrivacyValue?.EndsWith("Group g1") == true);

            settings.SelectionChangedCommand.Execute(PrivacyType.CONTACTS);
            var value = await host.WaitShown<PrivacySettingsSelectPrivacyValueViewModel>();
            Assert.True(value.SelectedGroupsSelected);
            Assert.Equal("Group g1", value.SelectedGroupsText);

            value.OnlyMeCommand.Execute(null);
            await host.Until(() => settings.ContactsPrivacy.PrivacyValue == PrivacyValue.ONLY_ME);
            var sent = Assert.Single((List<Privacy>)host.Calls.Single(x => x.Url.EndsWith("/Privacy")).Request);
            Assert.Equal(PrivacyValue.ONLY_ME, sent.PrivacyValue);
            Assert.Null(sent.GroupIds);
            Assert.True(value.OnlyMeSelected && !value.SelectedGroupsSelected);
        }

        [Fact]
        public async Task Leaving_the_group_list_without_a_choice_saves_nothing_and_a_refused_save_is_told()
        {
            var host = Start(answersSaves: false);
            var value = await OpenValue(host, PrivacyValue.MY_GROUPS);

            value.SelectGroupsFromListCommand.Execute(null);
            var groups = await host.WaitShown<PrivacySettingsSelectGroupViewModel>();
            await host.Navigation.Close(groups);
            await host.Until(() => !value.SelectedGroupsSelected && value.MyGroupsSelected);
            Assert.DoesNotContain(host.Calls, x => x.Url.EndsWith("/Privacy"));

            value.OnlyMeCommand.Execute(null);
            await host.Until(() => host.Told.Count == 1);
            Assert.Contains(host.Calls, x => x.Url.EndsWith("/Privacy"));
        }
    }
}
