// A stand-in of the app's backend, written for this project: the association's service requests (tasks) with their
// categories, comments, statuses and subscribers, and the lists the board's task forms pick from.
using System;
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.SearchAddress.DTO;

namespace Backend
{
    internal static class CustomerServiceApi
    {
        private sealed class TaskLog
        {
            public HashSet<string> Subscribers { get; } = new HashSet<string>();

            public List<TaskComment> Comments { get; } = new List<TaskComment>();
        }

        public static void Register(BackendServer server)
        {
            server.Map("POST", ApiType.Feedback, CustomerServiceApiCommand.GetTasksList, List);
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.GetTaskCategories, call => AssociationsApi.Member(call, call.Arg(0)).TaskCategories);
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.GetTaskCategoryHashes, call =>
                AssociationsApi.Member(call, call.Arg(0)).TaskCategories.Select(x => new TaskCategoryWithHash { Hash = x.Id, Name = x.Name, Type = x.Type }).ToList());
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.GetFullCustomerTask, call => View(call, Find(call, call.Arg(0)).Task));
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.SubscribeTask, call =>
            {
                var task = Find(call, call.Arg(0)).Task;
                var subscribers = Log(call, task).Subscribers;
                if (!subscribers.Remove(call.User.Id))
                    subscribers.Add(call.User.Id);
                task.SubscribersCount = subscribers.Count;
                return new SubscribeTaskResult { Subscribed = subscribers.Contains(call.User.Id), SubscribersCount = subscribers.Count };
            });
            server.Map("POST", ApiType.Feedback, CustomerServiceApiCommand.CreateTask, Create);
            server.Map("PUT", ApiType.Feedback, CustomerServiceApiCommand.EditTask, Edit);
            server.Map("DELETE", ApiType.Feedback, CustomerServiceApiCommand.DeleteTask, call =>
            {
                var (association, task) = Find(call, call.Arg(0));
                if (task.AuthorInformation.AuthorId != call.User.Id && !call.User.Manager)
                    throw ApiError.Forbidden;
                association.Tasks.Remove(task);
                return null;
            });
            server.Map("PUT", ApiType.Feedback, CustomerServiceApiCommand.ProceedTask, call =>
            {
                var task = Find(call, call.Arg(0)).Task;
                var data = call.Read<CommentStatusData>() ?? new CommentStatusData();
                if (!call.User.Manager && !(task.AuthorInformation.AuthorId == call.User.Id && data.Status == CustomerTaskStatus.CANCELED))
                    throw ApiError.Forbidden;
                AddComment(call, task, data);
                return View(call, task);
            });
            server.Map("PUT", ApiType.Feedback, CustomerServiceApiCommand.AddComment, call =>
            {
                var task = Find(call, call.Arg(0)).Task;
                var data = call.Read<CommentStatusData>() ?? new CommentStatusData();
                data.Status = null;
                return AddComment(call, task, data);
            });
            server.Map("PUT", ApiType.Feedback, CustomerServiceApiCommand.EditComment, call =>
            {
                var comment = Tasks(call).Select(x => Log(call, x.Task)).SelectMany(x => x.Comments).FirstOrDefault(x => x.Id == call.Arg(0)) ?? throw ApiError.NotFound;
                if (comment.AuthorInformation.AuthorId != call.User.Id)
                    throw ApiError.Forbidden;
                comment.StatusComment = call.Read<CommentStatusData>()?.Comment ?? comment.StatusComment;
                comment.UpdatedAt = DateTime.UtcNow;
                return comment;
            });
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.GetSubscribedUsers, call =>
                World.Page(Log(call, Find(call, call.Arg(0)).Task).Subscribers.Select(call.World.UserById).Select(x => new SubscribedUser
                {
                    Id = x.Id, AvatarLink = x.Profile.AvatarLink, ShortName = World.ShortName(x), Line2 = call.World.Line2(x),
                }), call.Int(1, 0), call.Int(2, 20)));
            server.Map("GET", ApiType.Feedback, CustomerServiceApiCommand.GetTaskComments, call =>
                World.Page(Enumerable.Reverse(Log(call, Find(call, call.Arg(0)).Task).Comments), call.Int(1, 0), call.Int(2, 20)));

            server.Map("POST", ApiType.Associations, CustomerServiceAdminApiCommand.GetResponsibleUsers, call =>
            {
                var association = AssociationsApi.Member(call, call.Arg(0));
                string query = call.Read<AssociationSearchData>()?.Query;
                return World.Page(Staff(call, association).Where(x => ProfileApi.Matches(World.FullName(x), query)).Select(x => Responsible(call, x)),
                    call.Int(1, 0), call.Int(2, 20));
            });
            server.Map("GET", ApiType.Associations, CustomerServiceAdminApiCommand.GetBuildings, call => new AdminBuildingResponse
            {
                Buildings = AssociationsApi.Member(call, call.Arg(0)).Buildings.Select(x => new AdminBuilding
                {
                    Building = new FullTaskPropertyData { Id = x.Id, Name = x.Number },
                }).ToList(),
            });
            server.Map("POST", ApiType.Organization, CustomerServiceAdminApiCommand.GetApartments, call =>
            {
                var association = AssociationsApi.Member(call, call.Arg(0));
                string query = call.Read<AssociationSearchData>()?.Query;
                return World.Page(association.Apartments.Where(x => ProfileApi.Matches(x.Number, query))
                   .Select(x => new FullTaskPropertyData { Id = x.Id, Name = x.Number }), call.Int(1, 0), call.Int(2, 20));
            });
        }

        private static IEnumerable<UserRecord> Staff(Call call, SeedAssociation association) =>
            call.World.Users.Values.Where(x => x.Manager && call.World.ApprovedApartments(x).Any(a => a.Association == association));

        private static TaskResponsibleUser Responsible(Call call, UserRecord user) => new TaskResponsibleUser
        {
            UserId = user.Id, AvatarLink = user.Profile.AvatarLink, UserName = call.World.UserName(user),
        };

        private static AuthorData Author(Call call, UserRecord user) => new AuthorData
        {
            AuthorId = user.Id, AuthorFullName = World.FullName(user), AuthorLine2 = call.World.Line2(user), AuthorFullPhotoUrl = user.Profile.AvatarLink,
        };

        private static TaskLog Log(Call call, FullTask task) => call.World.State<TaskLog>(task.Id);

        private static IEnumerable<(SeedAssociation Association, FullTask Task)> Tasks(Call call) =>
            call.World.ApprovedApartments(call.User).Select(x => x.Association).Distinct().SelectMany(a => a.Tasks.Select(t => (a, t)));

        /// <summary>
        /// The task, if the user may see it: their own, or any for the board; a common one for every member.
        /// </summary>
        private static (SeedAssociation Association, FullTask Task) Find(Call call, string taskId)
        {
            var found = Tasks(call).FirstOrDefault(x => x.Task.Id == taskId);
            if (found.Task == null)
                throw ApiError.NotFound;
            return Visible(call, found.Task) ? found : throw ApiError.Forbidden;
        }

        private static bool Visible(Call call, FullTask task) =>
            call.User.Manager || task.AuthorInformation.AuthorId == call.User.Id || task.CategoryType != CustomerTaskCategoryType.APARTMENT;

        private static FullTask View(Call call, FullTask task)
        {
            var view = Json.Copy(task);
            bool mine = task.AuthorInformation.AuthorId == call.User.Id;
            view.Subscribed = Log(call, task).Subscribers.Contains(call.User.Id);
            view.Subscribable = !mine;
            view.CanEdit = mine && task.Status == CustomerTaskStatus.NEW;
            view.CanDelete = mine && task.Status == CustomerTaskStatus.NEW;
            view.CanProceed = call.User.Manager;
            view.CommentsCount = Log(call, task).Comments.Count;
            return view;
        }

        private static object List(Call call)
        {
            var association = AssociationsApi.Member(call, call.Arg(0));
            var data = call.Read<GetTasksRequestData>();
            var tasks = association.Tasks.Where(x => Visible(call, x) &&
                                                     (data?.OwnOnly != true || x.AuthorInformation.AuthorId == call.User.Id) &&
                                                     (data?.Statuses == null || data.Statuses.Count == 0 || data.Statuses.Contains(x.Status)) &&
                                                     (data?.Categories == null || data.Categories.Count == 0 || data.Categories.Contains(x.CategoryId)));
            return World.Page(tasks.OrderByDescending(x => x.CreatedAt).Select(x => (SimpleTask)View(call, x)), call.Int(1, 0), call.Int(2, 20));
        }

        private static void Fill(Call call, SeedAssociation association, FullTask task, TaskCreateEditData data)
        {
            var category = association.TaskCategories.FirstOrDefault(x => x.Id == data.CategoryId) ?? throw new ApiError(400, "category_required");
            var apartment = association.Apartments.FirstOrDefault(x => x.Id == data.ApartmentId);
            var building = association.Buildings.FirstOrDefault(x => x.Id == (data.BuildingId ?? apartment?.BuildingId));
            task.CategoryId = category.Id;
            task.CategoryName = category.Name;
            task.Type = category.Type;
            task.CategoryTypes = category.Accessibility;
            task.CategoryType = apartment != null ? CustomerTaskCategoryType.APARTMENT : building != null ? CustomerTaskCategoryType.COMMON_BUILDING : CustomerTaskCategoryType.COMMON;
            task.Content = data.Content;
            task.ContentHtml = data.Content;
            task.Priority = data.Priority;
            task.Attachments = data.Attachments ?? new List<PublicationFile>();
            task.Apartment = apartment == null ? null : new FullTaskPropertyData { Id = apartment.Id, Name = apartment.Number };
            task.Building = building == null ? null : new FullTaskPropertyData { Id = building.Id, Name = building.Number };
        }

        private static object Create(Call call)
        {
            var data = call.Read<TaskCreateEditData>() ?? throw new ApiError(400, "bad_request");
            var association = AssociationsApi.Member(call, data.AssociationId ?? call.World.ApprovedApartments(call.User).FirstOrDefault().Association?.Id);
            var task = new FullTask
            {
                Id = call.World.NewId("task"), AssociationId = association.Id, Status = CustomerTaskStatus.NEW, CreatedAt = DateTime.UtcNow,
                AuthorInformation = Author(call, call.User),
            };
            Fill(call, association, task, data);
            association.Tasks.Add(task);
            Log(call, task).Subscribers.Add(call.User.Id);
            task.SubscribersCount = 1;
            foreach (UserRecord manager in Staff(call, association).Where(x => x.Id != call.User.Id))
                call.World.Notify(manager, NotificationType.NEW_ORDER, $"{task.CategoryName}: {task.Content}", task.Id);
            return View(call, task);
        }

        private static object Edit(Call call)
        {
            var (association, task) = Find(call, call.Arg(0));
            if (task.AuthorInformation.AuthorId != call.User.Id && !call.User.Manager)
                throw ApiError.Forbidden;
            Fill(call, association, task, call.Read<TaskCreateEditData>() ?? throw new ApiError(400, "bad_request"));
            return View(call, task);
        }

        private static TaskComment AddComment(Call call, FullTask task, CommentStatusData data)
        {
            var comment = new TaskComment
            {
                Id = call.World.NewId("tcm"), AuthorInformation = Author(call, call.User), StatusComment = data.Comment, CreatedAt = DateTime.UtcNow,
                UpdatedAt = DateTime.UtcNow, CanEdit = true, Status = data.Status,
            };
            Log(call, task).Comments.Add(comment);
            if (data.Status != null && data.Status != task.Status)
            {
                task.Status = data.Status.Value;
                task.CancelReason = data.Status == CustomerTaskStatus.CANCELED ? data.Comment : null;
            }

            foreach (UserRecord subscriber in Log(call, task).Subscribers.Where(x => x != call.User.Id).Select(call.World.UserById).Where(x => x != null))
                call.World.Notify(subscriber, data.Status == null ? NotificationType.ORDER_SUBSCRIBED : NotificationType.ORDER_STATUS_CHANGED,
                    $"{task.CategoryName}: {data.Comment}", task.Id);
            return comment;
        }
    }
}
