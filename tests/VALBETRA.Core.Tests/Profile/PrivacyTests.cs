/*
 * Tests the privacy value screen for the contacts setting through ProfileHost. Start adds a
 * conversation cache that invents a name for each requested group id and can answer saves to the
 * Privacy url. OpenValue navigates to the value screen with a given value and group ids, then
 * waits for it to be shown. The single test checks two things: backing out of the group picker
 * changes no choice and sends nothing, and a save the server refuses is reported to the user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Enums;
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
            // Replaces the conversation cache: group names are built from the requested ids, a
            // null id list gives an empty result, and every other member returns a neutral value.
            ProfileHost.Use<IConversationCacheService>((m, a) => m.Name == nameof(IConversationCacheService.GetGroupNamesByIds)
                ? Task.FromResult(((List<string>)a[0] ?? new List<string>()).Select(x => new GroupNameView { GroupId = x, GroupName = "Group " + x }).ToList())
                : Edge.Neutral(m.ReturnType));
            // Without this answer every request to a Privacy url fails, which is how a refused
            // save is simulated.
            if (answersSaves)
            {
                // For enum results the host turns any answer into the status value 200.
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
        public async Task Leaving_the_group_list_without_a_choice_saves_nothing_and_a_refused_save_is_told()
        {
            var host = Start(answersSaves: false);
            var value = await OpenValue(host, PrivacyValue.MY_GROUPS);

            // The group list is opened from MY_GROUPS and closed without a choice, which must
            // leave MY_GROUPS selected and selected groups unmarked.
            value.SelectGroupsFromListCommand.Execute(null);
            var groups = await host.WaitShown<PrivacySettingsSelectGroupViewModel>();
            await host.Navigation.Close(groups);
            await host.Until(() => !value.SelectedGroupsSelected && value.MyGroupsSelected);
            // Backing out must have sent nothing to the Privacy endpoint.
            Assert.DoesNotContain(host.Calls, x => x.Url.EndsWith("/Privacy"));

            // Choosing only me sends a save that fails, so exactly one message must be told to the
            // user.
            value.OnlyMeCommand.Execute(null);
            await host.Until(() => host.Told.Count == 1);
            Assert.Contains(host.Calls, x => x.Url.EndsWith("/Privacy"));
        }
    }
}
