/*
 * Runs publication jobs end to end on a fresh PublicationsHost. View models are constructed by the
 * container and prepared with a parameter, and their REST calls reach FakeBackend, which answers
 * the registered url fragments. The first test loads a one-poll feed, then pushes edit, view,
 * rate, variant and answer messages through their socket handlers and reads the single feed item.
 * The second test opens a voting and votes for it. Build, Run and Socket are the steps the tests
 * combine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers.Publications;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    /// <summary>
    ///     One test a job of the publications unit: each view model is built by the container and runs on the
    ///     real services down to the REST calls, which <see cref="FakeBackend" /> answers.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class PublicationJobsTests
    {
        /// <summary>
        /// A field initialiser runs for each test instance, so each test replaces the static
        /// container and gets its own backend.
        /// </summary>
        private readonly PublicationsHost _host = new PublicationsHost();

        /// <summary>
        /// Follows the MvvmCross order used in navigation: construct from the container, then
        /// Prepare with the wrapped parameter.
        /// </summary>
        private static T Build<T>(object parameter) where T : BaseViewModel
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct<T>();
            viewModel.Prepare(new ViewModelParameter(parameter));
            return viewModel;
        }

        private static Task Run(ICommand command, object parameter = null)
        {
            // A command with a one-argument ExecuteAsync is found by reflection and awaited, so
            // the test resumes only after its async work ends. Any other command runs through
            // ICommand.Execute and counts as finished at once.
            var executeAsync = command.GetType().GetMethods().FirstOrDefault(m => m.Name == "ExecuteAsync" && m.GetParameters().Length == 1);
            if (executeAsync != null)
                return (Task)executeAsync.Invoke(command, new[] { parameter });

            command.Execute(parameter);
            return Task.CompletedTask;
        }

        private static Task Socket(Core.Handlers.BaseSocketHandler handler, object data) =>
            handler.HandleMessageAsync(new SocketResponseData { Data = JToken.FromObject(data) });

        [Fact]
        public async Task Socket_ViewsRatesEditsVariantsAndAnswersReachTheFeed()
        {
            var poll = PublicationsHost.Poll("p", 3, "a");
            // An empty answer list, so the feed item starts with no votes.
            poll.AnswersData = new PublicationAnswersData { Answers = new List<AnswerData>() };
            // Any url containing "/SearchPublications/" is answered with this one-item page.
            _host.Backend.Answer("/SearchPublications/", new PageableResponse<Publication> { Content = new List<Publication> { poll } });
            var feed = Mvx.IoCProvider.IoCConstruct<PublicationListViewModel>();
            await feed.ReloadCommand.ExecuteAsync();

            var edited = PublicationsHost.Poll("p", 3, "a");
            edited.Title = "Renamed";
            // The edit carries empty answers data and LastUpdated 1, together with the new title.
            edited.AnswersData = new PublicationAnswersData();
            edited.LastUpdated = 1;
            await Socket(new PublicationEditedHandler(), edited);
            await Socket(new PublicationViewedHandler(), new PublicationViews { PublicationId = "p", ViewsCount = 7 });
            await Socket(new PublicationRatedHandler(), new PublicationRateData { PublicationId = "p", LikeCount = 3, Value = RateType.LIKE });
            // Variant b is added and a is removed, so b is the only variant left of the poll
            // created with "a".
            await Socket(new PublicationVariantAddedHandler(), new PublicationVariantData { PublicationId = "p", VariantId = "b", Title = "B" });
            await Socket(new PublicationVariantRemovedHandler(), new VariantIdDTO { VariantId = "a" });
            // Two answers for b at 100 percent; these give the voted-members count checked below.
            await Socket(new AnswerOnPublicationPercentageHandler(), new AnswerOnPublicationNotification
            {
                PublicationId = "p",
                Answers = new List<AnswerData> { new AnswerData { VariantId = "b", AnswersCount = 2, AnswersPercent = 100 } }
            });

            var item = feed.ManagedItemsSource.Single();
            // Expected values are 7 views, 3 likes, the edited title, and 2 voters from the answer
            // message.
            Assert.Equal((7, 3, "Renamed", 2), (item.ViewsCount, item.LikeCount, item.PublicationTitle, item.VotedMembersCount));
            Assert.Equal("b", item.VariantsItemsSource.Single().Id);
        }

        [Fact]
        public async Task Voting_VotesFor()
        {
            var voting = PublicationsHost.Poll("voting", 3);
            voting.Type = PublicationsType.VOTING;
            // The vote is answered with 1 vote, 100 percent, for the "for" variant.
            _host.Backend.Answer("/AnswerOnPublicationPercentage", new PublicationAnswersData
            {
                Answers = new List<AnswerData> { new AnswerData { VariantId = AppSettings.VotingForVariantId, AnswersCount = 1, AnswersPercent = 100 } }
            });

            var opened = Build<OpenedVotingViewModel>(new OpenPublicationParameter { Publication = voting });
            // Initialize runs before the command, as it does after Prepare in MvvmCross
            // navigation.
            await opened.Initialize();
            await Run(opened.VoteCommand, VoteValue.FOR);

            Assert.Equal(VoteValue.FOR, opened.VotingVariants.VoteValue);
            // The 100 comes from the backend answer registered above, not from the vote itself.
            Assert.Equal(100, opened.VotingVariants.ForVariantData.Percent);
        }
    }
}
