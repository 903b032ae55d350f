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
        private readonly PublicationsHost _host = new PublicationsHost();

        private static T Build<T>(object parameter) where T : BaseViewModel
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct<T>();
            viewModel.Prepare(new ViewModelParameter(parameter));
            return viewModel;
        }

        private static Task Run(ICommand command, object parameter = null)
        {
            var executeAsync = command.GetType().GetMethods().FirstOrDefault(m => m.Name == "ExecuteAsync" && m.GetParameters().Length == 1);
            if (executeAsync != null)
                return (Task)executeAsync.Invoke(command, new[] { parameter });

            command.Execute(parameter);
            return Task.CompletedTask;
        }

        private static Task Socket(Core.Handlers.BaseSocketHandler handler, object data) =>
            handler.HandleMessageAsync(new SocketResponseData { Data = JToken.FromObject(data) });

        [Fact]
        public async Task Feed_LoadsNewestFirst_AndFollowsAddedAndDeletedPublications()
        {
            var older = PublicationsHost.Poll("older", 3);
            var newer = PublicationsHost.Poll("newer", 3);
            newer.CreationDate = older.CreationDate + 10;
            _host.Backend.Answer("/SearchPublications/", new PageableResponse<Publication> { Content = new List<Publication> { older, newer } });

            var feed = Mvx.IoCProvider.IoCConstruct<PublicationListViewModel>();
            await feed.ReloadCommand.ExecuteAsync();

            Assert.Equal(new[] { "newer", "older" }, feed.ManagedItemsSource.Select(x => x.Id));

            var newest = PublicationsHost.Poll("newest", 3);
            newest.CreationDate = newer.CreationDate + 10;
            await Socket(new PublicationAddedHandler(), newest);
            await Socket(new ChangePublicationStatusHandler(), new ChangePublicationStatusNotification { PublicationId = "older", Status = PublicationStatus.DELETED });

            Assert.Equal(new[] { "newest", "newer" }, feed.ManagedItemsSource.Select(x => x.Id));
        }

        [Fact]
        public async Task Socket_ViewsRatesEditsVariantsAndAnswersReachTheFeed()
        {
            var poll = PublicationsHost.Poll("p", 3, "a");
            poll.AnswersData = new PublicationAnswersData { Answers = new List<AnswerData>() };
            _host.Backend.Answer("/SearchPublications/", new PageableResponse<Publication> { Content = new List<Publication> { poll } });
            var feed = Mvx.IoCProvider.IoCConstruct<PublicationListViewModel>();
            await feed.ReloadCommand.ExecuteAsync();

            var edited = PublicationsHost.Poll("p", 3, "a");
            edited.Title = "Renamed";
            edited.AnswersData = new PublicationAnswersData();
            edited.LastUpdated = 1;
            await Socket(new PublicationEditedHandler(), edited);
            await Socket(new PublicationViewedHandler(), new PublicationViews { PublicationId = "p", ViewsCount = 7 });
            await Socket(new PublicationRatedHandler(), new PublicationRateData { PublicationId = "p", LikeCount = 3, Value = RateType.LIKE });
            await Socket(new PublicationVariantAddedHandler(), new PublicationVariantData { PublicationId = "p", VariantId = "b", Title = "B" });
            await Socket(new PublicationVariantRemovedHandler(), new VariantIdDTO { VariantId = "a" });
            await Socket(new AnswerOnPublicationPercentageHandler(), new AnswerOnPublicationNotification
            {
                PublicationId = "p",
                Answers = new List<AnswerData> { new AnswerData { VariantId = "b", AnswersCount = 2, AnswersPercent = 100 } }
            });

            var item = feed.ManagedItemsSource.Single();
            Assert.Equal((7, 3, "Renamed", 2), (item.ViewsCount, item.LikeCount, item.PublicationTitle, item.VotedMembersCount));
            Assert.Equal("b", item.VariantsItemsSource.Single().Id);
        }

        [Fact]
        public async Task Open_CountsTheView_AndRatesTheAnnouncement()
        {
            var announcement = PublicationsHost.Poll("ann", 1);
            announcement.Type = PublicationsType.ANNOUNCEMENT;
            announcement.AnswersData = new PublicationAnswersData();
            _host.Backend.Answer("/ViewPublication/ann", new ViewPublicationResponse { ViewsCount = 4 });
            _host.Backend.Answer("/RatePublication/ann/LIKE", new RatePublicationResponse { LikeCount = 8 });

            var opened = Build<OpenedAnnouncementViewModel>(new OpenPublicationParameter { Publication = announcement });
            await opened.Initialize();
            await Run(opened.LikeCommand);

            for (var wait = 0; opened.ViewsCount != 4 && wait < 200; wait++)
                await Task.Delay(10); // the view is counted in the background
            Assert.Equal(4, opened.ViewsCount);
            Assert.Equal((8, RateType.LIKE), (opened.LikeCount, opened.LikeValue));
        }

        [Fact]
        public async Task Poll_VotesForAVariant()
        {
            var poll = PublicationsHost.Poll("poll", 3, "a", "b");
            poll.AnswersData = new PublicationAnswersData { Answers = new List<AnswerData>() };
            _host.Backend.Answer("/AnswerOnPublicationPercentage", new PublicationAnswersData
            {
                Answers = new List<AnswerData> { new AnswerData { VariantId = "b", AnswersCount = 1, AnswersPercent = 100 } }
            });

            var opened = Build<OpenedPollViewModel>(new OpenPublicationParameter { Publication = poll });
            await opened.Initialize();
            await Run(opened.VoteVariantCommand, opened.VariantsItemsSource.Single(x => x.Id == "b"));

            Assert.True(opened.VariantsItemsSource.Single(x => x.Id == "b").IsVoted);
            Assert.Equal(1, opened.VotedMembersCount);
        }

        [Fact]
        public async Task Voting_VotesFor()
        {
            var voting = PublicationsHost.Poll("voting", 3);
            voting.Type = PublicationsType.VOTING;
            _host.Backend.Answer("/AnswerOnPublicationPercentage", new PublicationAnswersData
            {
                Answers = new List<AnswerData> { new AnswerData { VariantId = AppSettings.VotingForVariantId, AnswersCount = 1, AnswersPercent = 100 } }
            });

            var opened = Build<OpenedVotingViewModel>(new OpenPublicationParameter { Publication = voting });
            await opened.Initialize();
            await Run(opened.VoteCommand, VoteValue.FOR);

            Assert.Equal(VoteValue.FOR, opened.VotingVariants.VoteValue);
            Assert.Equal(100, opened.VotingVariants.ForVariantData.Percent);
        }

        [Fact]
        public async Task UserLists_ShowWhoLikedViewedVotedAndLikedAComment()
        {
            var name = new UserName { FullName = "One" };
            _host.Backend.Answer("/GetPublicationLikedUsers/pub", new PageableResponse<PublicationLikedUser> { Content = new List<PublicationLikedUser> { new PublicationLikedUser { Id = "u1", UserName = name } } });
            _host.Backend.Answer("/GetPublicationViewedUsers/pub", new PageableResponse<PublicationViewedUser> { Content = new List<PublicationViewedUser> { new PublicationViewedUser { Id = "u1", UserName = name }, new PublicationViewedUser { Id = "u2", UserName = name } } });
            _host.Backend.Answer("/GetPublicationReactions", new PageableResponse<VotedMember> { Content = new List<VotedMember> { new VotedMember { Id = "u3", ShortName = "Three" } } });
            _host.Backend.Answer("/GetCommentedUsers/c1", new PageableResponse<CommentedUser> { Content = new List<CommentedUser> { new CommentedUser { Id = "u4" } } });

            var lists = new BaseListViewModel[]
            {
                Build<PublicationLikedUsersViewModel>("pub"),
                Build<PublicationViewedUsersViewModel>("pub"),
                Build<VotedMembersViewModel>(new VotedMembersParameter { PublicationId = "pub", VariantId = "a", VoteValue = VoteValue.FOR }),
                Build<CommentLikedUsersViewModel>("c1")
            };
            foreach (var list in lists)
                await list.ReloadCommand.ExecuteAsync();

            Assert.Equal(new[] { 1, 2, 1, 1 }, lists.Select(x => x.ItemsSource?.Count ?? 0));
        }

        [Fact]
        public async Task Comments_AreAddedLikedAndDeleted()
        {
            _host.Backend.Answer("/Sync", new PageableResponse<Comment> { Content = new List<Comment>() });
            _host.Backend.Answer("/Add", new AddCommentResponse { Id = "c1", CreateTime = 5, CommentsCount = 1 });
            _host.Backend.Answer("/AddLikes/c1", new Likes { IsLiked = true, LikesCount = 1 });
            _host.Backend.Answer("/Delete", new DeleteCommentResponse { CommentsCount = 0 });

            var comments = Build<PublicationCommentViewModel>("pub");
            await comments.Initialize();
            comments.MessageText = "Hello";
            await Run(comments.SendTextMessageCommand);

            var comment = comments.ItemsSource.Single();
            Assert.Equal(("c1", "Hello", 1), (comment.Id, comment.Payload.GetTextString(), comments.CommentsCount));

            comment.SetLikeCommand.Execute(null);
            Assert.Equal((true, 1), (comment.IsLiked, comment.LikesCount));

            await Run(comments.DeleteMessageCommand, comment);
            Assert.Empty(comments.ItemsSource);
        }
    }
}
