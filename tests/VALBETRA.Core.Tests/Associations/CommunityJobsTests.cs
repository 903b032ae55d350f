using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.DTO.Neighbours;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Users.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask;
using VALBETRA.Core.ViewModels.Associations.Documents;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Core.ViewModels.Associations.Meeting.Progress;
using VALBETRA.Core.ViewModels.Associations.Neighborhood;
using Xunit;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     One test a job of the community: each view model is built by the container and runs on the real services down
    ///     to the REST calls, which <see cref="FakeBackend" /> answers; the screens it opens are recorded.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class CommunityJobsTests : IMvxViewPresenter
    {
        private readonly PublicationsHost _host = new PublicationsHost();
        private readonly List<IMvxViewModel> _shown = new();
        private Func<IMvxViewModel, Task> _onShow = _ => Task.CompletedTask;

        public CommunityJobsTests()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(this);
            MoneyJobsTests.SyncHome(_host.Backend);
        }

        public async Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            _shown.Add(viewModel);
            await _onShow(viewModel);
            return true;
        }

        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);

        private static T Build<T>(object parameter) where T : BaseViewModel
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct<T>();
            viewModel.Prepare(new ViewModelParameter(parameter));
            return viewModel;
        }

        private static Task Run(ICommand command, object parameter = null) => ((IMvxAsyncCommand)command).ExecuteAsync(parameter);

        private T Shown<T>() => Assert.IsType<T>(_shown.Last());

        private object Sent(string command) => _host.Backend.Calls.Last(x => x.Url.Contains($"/{command}")).Request;

        private static AssociationParameter Home => new() { IsActiveAssociation = true, Association = PublicationsHost.Resolve<IUserAddressService>().GetAssociation("as1") };

        private static void Permit(params Permission[] permissions) =>
            AssociationPermissionHelper.SetPermissions(new Dictionary<string, List<Permission>> { ["as1"] = permissions.ToList() });

        private static FullMeeting Meeting(MeetingStatus status) => new()
        {
            Id = "m1", Status = status, StartDate = DateTime.Now.AddDays(-1), Date = DateTime.Now.AddDays(1),
            Association = new MeetingAssociation { Id = "as1" },
            VotingList = new VotingList { SignAvailable = true, FileId = "vl1" },
            Agendas = new List<Agenda> { new() { Id = "q1", Title = "Roof" }, new() { Id = "q2", Title = "Lift" } }
        };

        #region Service requests

        [Fact]
        public async Task ServiceRequests_AUserAddsOneInAChosenCategory_AndTheListShowsIt()
        {
            _host.Backend.Answer("/GetTasksList/", new PageableResponse<SimpleTask> { Content = new List<SimpleTask>() });
            _host.Backend.Answer("/GetTaskCategories/", new List<TaskCategory> { new() { Id = "c1", Name = "Water", Accessibility = new() { CustomerTaskCategoryType.APARTMENT } } });
            _host.Backend.Answer("/CreateTask", new SimpleTask { Id = "t1", Content = "Leak" });
            _onShow = async vm =>
            {
                if (vm is ChooseCategoryViewModel categories)
                {
                    await MoneyJobsTests.Until(() => categories.ItemsSource?.Count > 0);
                    await categories.SelectionChangedCommand.ExecuteAsync(categories.ItemsSource[0]);
                }
            };

            var list = Build<CustomerServiceViewModel>(Home);
            await list.ReloadCommand.ExecuteAsync();
            Assert.Equal(EmptyViewState.EmptyList, list.EmptyData.State);

            await Run(list.AddNewTaskCommand);
            var add = Shown<UserAddEditTaskViewModel>();
            await Run(add.SelectCategoryCommand);
            Assert.True(add.ShowSinglePlaceDescription);
            add.Content = " Leak ";
            add.IsHighPriority = true;
            await Run(add.SaveCommand);

            var sent = (TaskCreateEditData)Sent("CreateTask");
            Assert.Equal(("c1", "Leak", CustomerTaskPriority.HIGH, "ap1", "as1"), (sent.CategoryId, sent.Content, sent.Priority, sent.ApartmentId, sent.AssociationId));
            Assert.Equal("t1", Assert.Single(list.ManagedItemsSource).Id);
        }

        [Fact]
        public async Task ServiceRequests_AManagerEditsOne_KeepingItsPhotos_AndMovesItToABuilding()
        {
            _host.Backend.Answer("/EditTask/", new SimpleTask { Id = "t1" });
            var task = new FullTask
            {
                Id = "t1", AssociationId = "as1", CategoryId = "c1", CategoryName = "Lift", Content = "Old", Priority = CustomerTaskPriority.HIGH, Status = CustomerTaskStatus.NEW,
                CategoryType = CustomerTaskCategoryType.COMMON, CategoryTypes = new() { CustomerTaskCategoryType.COMMON, CustomerTaskCategoryType.COMMON_BUILDING },
                Attachments = new() { new PublicationFile("https://files/p1", "", false, DocumentType.IMG, 0L, 10, 20) }
            };

            var edit = Build<AdminAddEditTaskViewModel>(new AddTaskViewModelParameter { OperationType = OperationType.Edit, Task = task });
            Assert.Equal("Home", edit.Association.Name);
            Assert.True(edit.IsHighPriority);
            Assert.True(edit.CanSelectCommonBuildingCategoryType);
            Assert.False(edit.CanSelectBuilding);

            edit.SelectCategoryTypeCommand.Execute(CustomerTaskCategoryType.COMMON_BUILDING);
            Assert.True(edit.CanSelectBuilding);
            edit.SelectedBuilding = new AutocompletePOCO { Id = "b1" };
            edit.Content = "New";
            await Run(edit.SaveCommand);

            var sent = (TaskCreateEditAdminData)Sent("EditTask/t1");
            Assert.Equal(("c1", "New", "b1"), (sent.CategoryId, sent.Content, sent.BuildingId));
            Assert.Equal("https://files/p1", Assert.Single(sent.Attachments).Link);
        }

        [Fact]
        public async Task ServiceRequests_TheAuthorDeletesOne_AndItLeavesTheList()
        {
            _host.Backend.Answer("/GetTasksList/", new PageableResponse<SimpleTask> { Content = new List<SimpleTask> { new() { Id = "t1" } } });
            _host.Backend.Answer("/GetFullCustomerTask/", new FullTask { Id = "t1", AssociationId = "as1", Status = CustomerTaskStatus.NEW, CanDelete = true });
            _host.Backend.Answer("/DeleteTask/", ResponseStatus.Success);
            SignInHost.Use(Double<IUserInteractionService>.With(("ConfirmAsync", _ => Task.FromResult(true))));

            var list = Build<CustomerServiceViewModel>(Home);
            await list.ReloadCommand.ExecuteAsync();
            await list.SelectionChangedCommand.ExecuteAsync(list.ManagedItemsSource[0]);
            var open = Shown<OpenedTaskViewModel>();
            await open.Initialize();
            await Run(open.DeleteCommand);

            Assert.Contains(_host.Backend.Calls, x => x.Url.Contains("/DeleteTask/t1"));
            Assert.Empty(list.ManagedItemsSource);
            Assert.Equal(EmptyViewState.EmptyList, list.EmptyData.State);
        }

        [Fact]
        public async Task ServiceRequests_TheListIsFilteredByStatusAndCategory()
        {
            _host.Backend.Answer("/GetTasksList/", new PageableResponse<SimpleTask> { Content = new List<SimpleTask> { new() { Id = "t1" } } });
            _host.Backend.Answer("/GetTaskCategoryHashes/", new List<TaskCategoryWithHash> { new() { Hash = "water" }, new() { Hash = "lift" } });
            PublicationsHost.Resolve<Units.Associations.Interfaces.CustomerService.ICustomerTasksFilterService>().Clear();
            _onShow = async vm =>
            {
                if (vm is CustomerTasksFilterViewModel filter)
                {
                    await MoneyJobsTests.Until(() => filter.ItemsSource?.Count == 2);
                    filter.SelectDoneCommand.Execute(null);
                    filter.SelectCategoryCommand.Execute(filter.ItemsSource[1]);
                    await Run(filter.SaveFilterSettingsCommand);
                }
            };

            var list = Build<CustomerServiceViewModel>(Home);
            await list.ReloadCommand.ExecuteAsync();
            Assert.False(list.FilterActive);
            await Run(list.OpenListFilterCommand);

            Assert.True(list.FilterActive);
            var asked = (GetTasksRequestData)Sent("GetTasksList/as1");
            Assert.DoesNotContain(CustomerTaskStatus.DONE, asked.Statuses);
            Assert.Equal(new[] { "water" }, asked.Categories);
        }

        #endregion

        #region Meetings

        [Fact]
        public async Task Meetings_TheAdministratorContinuesTheVoting_AndTheFullQuestionGivesTheAnswer()
        {
            Permit(Permission.MEETING_EDIT);
            try
            {
                var meeting = Meeting(MeetingStatus.VOTING_LIST_SIGNING);
                _host.Backend.Answer("/GetMeeting/", meeting);
                _host.Backend.Answer("/ChangeMeetingFinishDate/", new object());
                _onShow = vm => vm switch
                {
                    AdministrateActionsViewModel actions => actions.SelectionChangedCommand.ExecuteAsync(AdministrateMeetingActionType.ContinueVoting),
                    ContinueVotingViewModel later => Later(later),
                    FullQuestionViewModel question => Against(question),
                    _ => Task.CompletedTask
                };

                var open = Build<OpenMeetingViewModel>(meeting);
                await open.Initialize();
                await ((IMvxAsyncCommand<AgendaPOCO>)open.OpenQuestionCommand).ExecuteAsync(open.Agendas[0]);
                Assert.False(open.Agendas[0].Answer);

                await Run(open.MultipleAdministrateActionCommand);
                Assert.True(((ChangeMeetingFinishDate)Sent("ChangeMeetingFinishDate/m1")).Date > meeting.Date.AddDays(1));
            }
            finally
            {
                Permit();
            }
        }

        private static Task Later(ContinueVotingViewModel continueVoting)
        {
            continueVoting.Date = continueVoting.Date.AddDays(2);
            return Run(continueVoting.SaveCommand);
        }

        private static Task Against(FullQuestionViewModel question)
        {
            question.Agenda.Answer = false;
            return question.CloseCommand.ExecuteAsync();
        }

        [Fact]
        public async Task MeetingProgress_AParticipantIsMarkedOffline_AndTheirVotingListAnswersAreSet()
        {
            MeetingParticipant Participant(bool offline) => new()
            {
                Id = "p1", Offline = offline, User = new MeetingParticipantUser { UserId = "u1" }, VotingList = new VotingList { ParticipantFileId = "pf1" },
                Answers = new List<Agenda> { new() { Id = "q1" }, new() { Id = "q2" } }
            };
            _host.Backend.Answer("/ChangeOffline/", Participant(true));
            _host.Backend.Answer("/SetParticipantAnswers/", new object());
            _onShow = vm => vm is MeetingProgressAnswersViewModel answers ? FirstAgainst(answers) : Task.CompletedTask;

            var apartment = Build<MeetingProgressApartmentViewModel>(new MeetingProgressApartmentViewModelParameter { Meeting = Meeting(MeetingStatus.IN_PROGRESS), Participant = Participant(false) });
            Assert.True(apartment.CanChangeOffline);
            apartment.Offline = true;
            await MoneyJobsTests.Until(() => apartment.Participant.Offline);
            Assert.Contains(_host.Backend.Calls, x => x.Url.Contains("/ChangeOffline/p1"));

            await Run(apartment.UploadVotingListCommand);
            var sent = (List<SetParticipantAnswersData>)Sent("SetParticipantAnswers/p1");
            Assert.Equal(new[] { ("q1", false), ("q2", true) }, sent.Select(x => (x.AnswerId, x.VoteFor)));
        }

        private static Task FirstAgainst(MeetingProgressAnswersViewModel answers)
        {
            answers.Agendas[0].Answer = false;
            return Run(answers.SetAnswersCommand);
        }

        [Fact]
        public async Task Meetings_ResultsByArea_ShowTheVotedSquareMeters()
        {
            _host.Backend.Answer("/GetVotingResults/", new VotingResultsResponse
            {
                Items = new List<VotingResultItem>
                {
                    new() { Id = "q1", ForResults = new VoteResult { Participants = 3, Size = 150 }, AgainstResults = new VoteResult(), NotVotedResults = new VoteResult() }
                }
            });

            var results = Build<MeetingVotingResultViewModel>(new MeetingVotingResultViewModelParameter { MeetingId = "m1", VotesCalculation = MeetingVotesCalculation.BY_SIZE });
            await results.ReloadCommand.ExecuteAsync();

            var item = Assert.Single(results.ManagedItemsSource);
            Assert.Equal(3, item.ForMembers);
            Assert.StartsWith("150 ", item.ForSizeText);
        }

        #endregion

        #region Documents, governing body, neighbours

        [Fact]
        public async Task Documents_CategoryShowsItsSubcategoriesBeforeItsDocuments_OpensADocument_AndASubcategoryOpensDeeper()
        {
            var sub = new DocumentCategory { Category = new DocumentCategoryDetails { Id = "sub", Name = "Reports" } };
            var root = new DocumentCategory { Category = new DocumentCategoryDetails { Id = "root", Name = "Statutes" }, Categories = new() { sub } };
            _host.Backend.Answer("/GetDocumentCategoriesTree/", new List<DocumentCategory> { root });
            _host.Backend.Answer("/GetDocuments/", new PageableResponse<Document> { Content = new List<Document> { new() { Id = "d1", FileId = "f1", Name = "Charter.pdf" } } });
            string opened = null;
            SignInHost.Use(Double<IDownloadFileService>.With(("TryCheckFileAndDownload", a => Task.FromResult(TryResult.Create(true, "/tmp/" + a[0])))));
            SignInHost.Use(Double<IOpenFileService>.With(("OpenFile", a => opened = (string)a[0] + "|" + a[1])));

            var categories = Build<DocumentCategoriesAssociationsViewModel>(Home);
            await categories.ReloadCommand.ExecuteAsync();
            await categories.SelectionChangedCommand.ExecuteAsync(Assert.Single(categories.ItemsSource.Cast<DocumentCategory>()));

            var documents = Shown<DocumentsAssociationViewModel>();
            await documents.ReloadCommand.ExecuteAsync();
            Assert.Equal(new[] { false, true }, documents.ManagedItemsSource.Select(x => x.IsDocument));
            Assert.Contains("/GetDocuments/as1/root/", _host.Backend.Calls.Last().Url);
            await documents.SelectionChangedCommand.ExecuteAsync(documents.ManagedItemsSource[1]);
            Assert.Equal("/tmp/f1|Charter.pdf", opened);

            await documents.SelectionChangedCommand.ExecuteAsync(documents.ManagedItemsSource[0]);
            var deeper = Shown<DocumentsAssociationViewModel>();
            Assert.Equal("Reports", deeper.Title);
            Assert.Equal(new[] { "Statutes", documents.DocumentTreeList[0].Name }, deeper.DocumentTreeList.Select(x => x.Name));
        }

        [Fact]
        public async Task GoverningBody_ListsThePositionsInTheirOrder()
        {
            _host.Backend.Answer("/GetPositions/", new PageableResponse<PositionInfo>
            {
                Content = new List<PositionInfo> { new() { UserId = "u2", UserName = "Bob", PositionName = "2 Auditor" }, new() { UserId = "u1", UserName = "Ann", PositionName = "1 Chair" } }
            });

            var body = Build<GoverningBodyAssociationsViewModel>(Home);
            await body.ReloadCommand.ExecuteAsync();

            Assert.Equal(new[] { "Ann", "Bob" }, body.ItemsSource.Cast<PositionPOCO>().Select(x => x.FullName));
        }

        [Fact]
        public async Task Neighbours_AreSearchedByTheTypedQuery()
        {
            _host.Backend.Answer("/SearchNeighbours/", new PageableResponse<ShortUser> { Content = new List<ShortUser> { new() { Id = "n1", FirstName = "Ann" } } });

            var neighbours = Build<AssociationNeighboursViewModel>(Home);
            neighbours.SearchQuery = "Ann";
            await MoneyJobsTests.Until(() => neighbours.ManagedItemsSource?.Count == 1);

            Assert.Equal("Ann", ((SearchUserData)Sent("SearchNeighbours/as1")).Query);
        }

        [Fact]
        public async Task InfoDeskOpensAContactsLink_AndTheBuildingInformationIsListed()
        {
            string opened = null;
            SignInHost.Use(Double<IPlatformService>.With(("OpenUrlLink", a => opened = (string)a[0])));
            _host.Backend.Answer("/GetInfoDesk/", new List<InfoDeskItem> { new() { Name = "Plumber", Contacts = new() { new() { Type = InfoDeskType.LINK, Value = "plumber.example" } } } });
            _host.Backend.Answer("/GetCharacteristics/", new PageableResponse<CharacteristicInfo> { Content = new List<CharacteristicInfo> { new() { CharacteristicsValue = "9 floors" } } });

            var desk = Build<InfoDeskViewModel>(Home);
            await desk.ReloadCommand.ExecuteAsync();
            var item = Assert.Single(desk.ItemsSource.Cast<InfoDeskItemPOCO>());
            item.SelectionChangedCommand.Execute(item.Contacts[0]);
            await MoneyJobsTests.Until(() => opened != null);
            Assert.Equal("https://plumber.example", opened);

            var information = Build<InformationAssociationViewModel>("b1");
            await information.ReloadCommand.ExecuteAsync();
            Assert.Equal("9 floors", Assert.Single(information.ManagedItemsSource).CharacteristicsValue);
            Assert.Contains("/GetCharacteristics/b1/", _host.Backend.Calls.Last().Url);
        }

        #endregion
    }
}
