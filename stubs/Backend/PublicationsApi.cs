// A stand-in of the app's backend, written for this project: publications (announcements, discussions, polls,
// votings) with their variants, answers, ratings and views, and their comments. What the app posts is what the
// lists and details show, and the members of the publication's group are told over the socket.
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;

namespace Backend
{
    internal static class PublicationsApi
    {
        /// <summary>
        /// What one publication keeps besides its DTO: who rated, answered and viewed it.
        /// </summary>
        private sealed class Reactions
        {
            public Dictionary<string, RateType> Rates { get; } = new Dictionary<string, RateType>();

            public Dictionary<string, string> Answers { get; } = new Dictionary<string, string>();

            public List<string> Viewers { get; } = new List<string>();
        }

        public static void Register(BackendServer server)
        {
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.AddPublication, AddPublication);
            server.Map("GET", ApiType.Publications, PublicationsApiCommand.GetPublication, call => View(call, Find(call, call.Arg(0))));
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.SearchPublications, Search);
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.SyncPublications, Sync);
            server.Map("PUT", ApiType.Publications, PublicationsApiCommand.ChangeStatus, ChangeStatus);
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.RatePublication, Rate);
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.AnswerOnPublicationPercentage, Answer);
            server.Map("PUT", ApiType.Publications, PublicationsApiCommand.EditPublication, Edit);
            server.Map("POST", ApiType.Publications, PublicationsApiCommand.GetPublicationReactions, Reacted);
            server.Map("GET", ApiType.Publications, PublicationsApiCommand.ViewPublication, ViewPublication);
            server.Map("GET", ApiType.Publications, PublicationsApiCommand.GetPublicationLikedUsers, call =>
            {
                var publication = Find(call, call.Arg(0));
                var likers = ReactionsOf(call, publication).Rates.Where(x => x.Value == RateType.LIKE).Select(x => call.World.UserById(x.Key));
                return World.Page(likers.Select(user => new PublicationLikedUser
                {
                    Id = user.Id, UserAvatar = user.Profile.AvatarLink, UserName = call.World.UserName(user), UserLine = call.World.Line2(user),
                }), call.Int(1, 0), call.Int(2, 20));
            });
            server.Map("GET", ApiType.Publications, PublicationsApiCommand.GetPublicationViewedUsers, call =>
            {
                var publication = Find(call, call.Arg(0));
                return World.Page(ReactionsOf(call, publication).Viewers.Select(call.World.UserById).Select(user => new PublicationViewedUser
                {
                    Id = user.Id, UserAvatar = user.Profile.AvatarLink, UserName = call.World.UserName(user), UserLine = call.World.Line2(user),
                }), call.Int(1, 0), call.Int(2, 20));
            });

            server.Map("POST", ApiType.Publications, VariantsApiCommand.AddPublicationVariant, AddVariant);
            server.Map("PUT", ApiType.Publications, VariantsApiCommand.EditPublicationVariant, EditVariant);
            server.Map("DELETE", ApiType.Publications, VariantsApiCommand.DeletePublicationVariant, DeleteVariant);

            server.Map("POST", ApiType.Publications, CommentsApiCommand.Add, AddComment);
            server.Map("DELETE", ApiType.Publications, CommentsApiCommand.Delete, DeleteComment);
            server.Map("POST", ApiType.Publications, CommentsApiCommand.Sync, call =>
            {
                string publicationId = call.Read<SyncCommentsData>()?.PublicationId;
                Find(call, publicationId);
                return World.Page(call.World.Comments.Where(x => x.PublicationId == publicationId).OrderByDescending(x => x.CreateTime)
                   .Select(x => CommentView(call, x)), call.Int(0, 0), call.Int(1, 20));
            });
            server.Map("PUT", ApiType.Publications, CommentsApiCommand.AddLikes, LikeComment);
            server.Map("GET", ApiType.Publications, CommentsApiCommand.GetCommentedUsers, call =>
            {
                var likers = LikersOf(call, call.Arg(0));
                return World.Page(likers.Select(call.World.UserById).Select(user => new CommentedUser
                {
                    Id = user.Id, AvatarLink = user.Profile.AvatarLink, ShortName = World.ShortName(user), Line2 = call.World.Line2(user),
                }), call.Int(1, 0), call.Int(2, 20));
            });
        }

        private static Reactions ReactionsOf(Call call, Publication publication) => call.World.State<Reactions>(publication.Id);

        private static HashSet<string> LikersOf(Call call, string commentId) => call.World.State<HashSet<string>>("comment-likes:" + commentId);

        /// <summary>
        /// The publication, if it is in one of the user's groups.
        /// </summary>
        private static Publication Find(Call call, string id)
        {
            var publication = call.World.Publications.FirstOrDefault(x => x.Id == id) ?? throw ApiError.NotFound;
            return call.World.GroupsOf(call.User).Contains(publication.GroupId) ? publication : throw ApiError.Forbidden;
        }

        /// <summary>
        /// The publication as this user sees it: their own rating and answer, and the answer counts so far.
        /// </summary>
        private static Publication View(Call call, Publication publication)
        {
            var view = Json.Copy(publication);
            view.AnswersData = AnswersOf(call, publication);
            return view;
        }

        private static PublicationAnswersData AnswersOf(Call call, Publication publication)
        {
            var reactions = ReactionsOf(call, publication);
            int participants = call.World.MembersOfGroup(publication.GroupId).Count();
            int answered = reactions.Answers.Count;
            double Percent(int count) => participants == 0 ? 0 : 100.0 * count / participants;
            return new PublicationAnswersData
            {
                Answers = (publication.Variants ?? new List<Variant>()).Select(variant => new AnswerData
                {
                    VariantId = variant.Id,
                    AnswersCount = reactions.Answers.Values.Count(x => x == variant.Id),
                    AnswersPercent = Percent(reactions.Answers.Values.Count(x => x == variant.Id)),
                }).ToList(),
                NotAnsweredCount = participants - answered,
                NotAnsweredPercent = Percent(participants - answered),
                OwnAnswer = reactions.Answers.TryGetValue(call.User.Id, out string own) ? own : null,
                LikeValue = reactions.Rates.TryGetValue(call.User.Id, out RateType rate) ? rate : RateType.UNDEFINED,
                ParticipantsCount = participants,
            };
        }

        /// <summary>
        /// Tells every member of the publication's group but <paramref name="except"/>.
        /// </summary>
        private static void Tell(Call call, string groupId, string type, object data, string except = null)
        {
            foreach (UserRecord member in call.World.MembersOfGroup(groupId).Where(x => x.Id != except))
                call.World.Push(member.Id, type, data);
        }

        private static object AddPublication(Call call)
        {
            var data = call.Read<AddPublicationData>() ?? throw new ApiError(400, "bad_request");
            if (!call.World.GroupsOf(call.User).Contains(data.GroupId))
                throw ApiError.Forbidden;

            long now = call.World.Now();
            var publication = new Publication
            {
                Id = call.World.NewId("pub"),
                Type = data.Type,
                CreationDate = now,
                LastUpdated = now,
                AuthorId = call.User.Id,
                AuthorName = World.ShortName(call.User),
                AuthorLine2 = call.World.Line2(call.User),
                AuthorAvatarLink = call.User.Profile.AvatarLink,
                GroupId = data.GroupId,
                GroupName = call.World.GroupName(data.GroupId),
                Title = data.Title,
                Description = data.Description,
                DescriptionHtml = data.Description,
                CommentsEnabled = true,
                Status = data.Status == PublicationStatus.CREATED ? PublicationStatus.CREATED : PublicationStatus.PUBLISHED,
                Attachments = data.Attachments ?? new List<PublicationFile>(),
                EndDate = data.EndDate ?? 0,
                VotingType = data.VotingType,
                Verdict = Verdict.UNDEFINED,
                Variants = (data.Variants ?? new List<AddEditPublicationVariantData>()).Select(x => new Variant
                {
                    Id = call.World.NewId("var"), Title = x.Title, Description = x.Description,
                    Attachments = x.Attachments ?? new List<PublicationFile>(),
                }).ToList(),
            };
            call.World.Publications.Add(publication);
            if (publication.Status == PublicationStatus.PUBLISHED)
                Announce(call, publication);

            return View(call, publication);
        }

        private static void Announce(Call call, Publication publication)
        {
            Tell(call, publication.GroupId, "PublicationAdded", publication, call.User.Id);
            var type = publication.Type switch
            {
                PublicationsType.ANNOUNCEMENT => NotificationType.PUBLICATION_ANNOUNCEMENT_ADDED,
                PublicationsType.DISCUSSION => NotificationType.PUBLICATION_DISCUSSION_ADDED,
                PublicationsType.POLL => NotificationType.PUBLICATION_POLL_ADDED,
                _ => NotificationType.PUBLICATION_VOTING_ADDED,
            };
            foreach (UserRecord member in call.World.MembersOfGroup(publication.GroupId).Where(x => x.Id != call.User.Id))
                call.World.Notify(member, type, $"{publication.AuthorName}: {publication.Title}", publication.Id);
        }

        private static IEnumerable<Publication> Readable(Call call)
        {
            var groups = call.World.GroupsOf(call.User);
            return call.World.Publications.Where(x => groups.Contains(x.GroupId) &&
                                                      (x.Status != PublicationStatus.CREATED || x.AuthorId == call.User.Id));
        }

        private static object Search(Call call)
        {
            var data = call.Read<SearchPublicationsData>();
            var found = Readable(call).Where(x => x.Status != PublicationStatus.DELETED &&
                                                  (data?.GroupIds == null || data.GroupIds.Count == 0 || data.GroupIds.Contains(x.GroupId)) &&
                                                  (data?.Types == null || data.Types.Count == 0 || data.Types.Contains(x.Type)));
            return World.Page(found.OrderByDescending(x => x.CreationDate).Select(x => View(call, x)), call.Int(0, 0), call.Int(1, 20));
        }

        private static object Sync(Call call)
        {
            long since = call.Read<SyncPublicationsData>()?.LastUpdate ?? 0;
            return Readable(call).Where(x => x.LastUpdated > since).OrderBy(x => x.LastUpdated).Take(call.Int(0, 50))
               .Select(x => View(call, x)).ToList();
        }

        private static object ChangeStatus(Call call)
        {
            var publication = Find(call, call.Arg(0));
            if (publication.AuthorId != call.User.Id && !call.User.Manager)
                throw ApiError.Forbidden;
            if (!System.Enum.TryParse(call.Arg(1), out PublicationStatus status))
                throw new ApiError(400, "bad_request");

            bool published = publication.Status == PublicationStatus.CREATED && status == PublicationStatus.PUBLISHED;
            publication.Status = status;
            publication.LastUpdated = call.World.Now();
            if (published)
                Announce(call, publication);
            else
                Tell(call, publication.GroupId, "PublicationStatusChanged",
                    new ChangePublicationStatusNotification { PublicationId = publication.Id, Status = status }, call.User.Id);
            return null;
        }

        private static object Rate(Call call)
        {
            var publication = Find(call, call.Arg(0));
            if (!System.Enum.TryParse(call.Arg(1), out RateType rate))
                throw new ApiError(400, "bad_request");

            var rates = ReactionsOf(call, publication).Rates;
            if (rate == RateType.UNDEFINED || (rates.TryGetValue(call.User.Id, out RateType old) && old == rate))
                rates.Remove(call.User.Id);
            else
                rates[call.User.Id] = rate;

            publication.LikeCount = rates.Values.Count(x => x == RateType.LIKE);
            publication.DislikeCount = rates.Values.Count(x => x == RateType.DISLIKE);
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "PublicationRated", new PublicationRateData
            {
                PublicationId = publication.Id, LikeCount = publication.LikeCount, DislikeCount = publication.DislikeCount,
            }, call.User.Id);
            return new RatePublicationResponse { LikeCount = publication.LikeCount, DislikeCount = publication.DislikeCount };
        }

        private static object Answer(Call call)
        {
            var data = call.Read<ActionPublicationData>() ?? throw new ApiError(400, "bad_request");
            var publication = Find(call, data.PublicationId);
            if (publication.Status != PublicationStatus.PUBLISHED || publication.Variants?.Any(x => x.Id == data.PublicationVariantId) != true ||
                (publication.EndDate > 0 && publication.EndDate < call.World.Now()))
                throw new ApiError(400, "publication_answer_forbidden");

            ReactionsOf(call, publication).Answers[call.User.Id] = data.PublicationVariantId;
            publication.LastUpdated = call.World.Now();
            var answers = AnswersOf(call, publication);
            var notification = new AnswerOnPublicationNotification();
            notification.PublicationId = publication.Id;
            notification.Answers = answers.Answers;
            notification.NotAnsweredCount = answers.NotAnsweredCount;
            notification.NotAnsweredPercent = answers.NotAnsweredPercent;
            notification.ParticipantsCount = answers.ParticipantsCount;
            Tell(call, publication.GroupId, "PublicationAnsweredPercentage", notification, call.User.Id);
            return answers;
        }

        private static object Edit(Call call)
        {
            var data = call.Read<EditPublicationData>() ?? throw new ApiError(400, "bad_request");
            var publication = Find(call, data.Id);
            if (publication.AuthorId != call.User.Id)
                throw ApiError.Forbidden;

            publication.Title = data.Title ?? publication.Title;
            publication.Description = data.Description ?? publication.Description;
            publication.DescriptionHtml = publication.Description;
            publication.Attachments = data.Attachments ?? publication.Attachments;
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "PublicationEdited", publication, call.User.Id);
            return View(call, publication);
        }

        private static object Reacted(Call call)
        {
            var data = call.Read<ActionPublicationData>() ?? throw new ApiError(400, "bad_request");
            var publication = Find(call, data.PublicationId);
            var users = ReactionsOf(call, publication).Answers.Where(x => x.Value == data.PublicationVariantId).Select(x => call.World.UserById(x.Key));
            return World.Page(users.Select(user => new VotedMember
            {
                Id = user.Id, AvatarLink = user.Profile.AvatarLink, ShortName = World.ShortName(user), Line2 = call.World.Line2(user),
            }), call.Int(0, 0), call.Int(1, 20));
        }

        private static object ViewPublication(Call call)
        {
            var publication = Find(call, call.Arg(0));
            var viewers = ReactionsOf(call, publication).Viewers;
            if (!viewers.Contains(call.User.Id))
            {
                viewers.Add(call.User.Id);
                publication.ViewsCount = viewers.Count;
                publication.LastUpdated = call.World.Now();
                Tell(call, publication.GroupId, "PublicationViewed",
                    new PublicationViews { PublicationId = publication.Id, ViewsCount = publication.ViewsCount }, call.User.Id);
            }

            return new ViewPublicationResponse { ViewsCount = publication.ViewsCount };
        }

        private static (Publication Publication, Variant Variant) FindVariant(Call call, string variantId)
        {
            var publication = call.World.Publications.FirstOrDefault(x => x.Variants?.Any(v => v.Id == variantId) == true) ?? throw ApiError.NotFound;
            Find(call, publication.Id);
            if (publication.AuthorId != call.User.Id)
                throw ApiError.Forbidden;
            return (publication, publication.Variants.First(x => x.Id == variantId));
        }

        private static object AddVariant(Call call)
        {
            var publication = Find(call, call.Arg(0));
            if (publication.AuthorId != call.User.Id)
                throw ApiError.Forbidden;

            var data = call.Read<AddEditPublicationVariantData>() ?? new AddEditPublicationVariantData();
            var variant = new Variant
            {
                Id = call.World.NewId("var"), Title = data.Title, Description = data.Description,
                Attachments = data.Attachments ?? new List<PublicationFile>(),
            };
            (publication.Variants ??= new List<Variant>()).Add(variant);
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "PublicationVariantAdded", new PublicationVariantData(publication.Id, variant), call.User.Id);
            return new IdDTO { Id = variant.Id };
        }

        private static object EditVariant(Call call)
        {
            var (publication, variant) = FindVariant(call, call.Arg(0));
            var data = call.Read<AddEditPublicationVariantData>() ?? new AddEditPublicationVariantData();
            variant.Title = data.Title ?? variant.Title;
            variant.Description = data.Description ?? variant.Description;
            variant.Attachments = data.Attachments ?? variant.Attachments;
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "PublicationVariantEdited", new PublicationVariantData(publication.Id, variant), call.User.Id);
            return null;
        }

        private static object DeleteVariant(Call call)
        {
            var (publication, variant) = FindVariant(call, call.Arg(0));
            publication.Variants.Remove(variant);
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "PublicationVariantRemoved", new VariantIdDTO { VariantId = variant.Id }, call.User.Id);
            return null;
        }

        private static Comment CommentView(Call call, Comment comment)
        {
            var view = Json.Copy(comment);
            var likers = LikersOf(call, comment.Id);
            view.CommentLikes = new Likes { IsLiked = likers.Contains(call.User.Id), LikesCount = likers.Count };
            return view;
        }

        private static object AddComment(Call call)
        {
            var data = call.Read<AddCommentData>() ?? throw new ApiError(400, "bad_request");
            var publication = Find(call, data.PublicationId);
            if (!publication.CommentsEnabled)
                throw ApiError.Forbidden;

            var comment = new Comment
            {
                Id = call.World.NewId("cmt"), PublicationId = publication.Id, MessageType = data.MessageType, Payload = data.Payload,
                CreateTime = call.World.Now(),
                UserInfo = new CommentUser
                {
                    Id = call.User.Id, ShortName = World.ShortName(call.User), AvatarLink = call.User.Profile.AvatarLink,
                    Line2 = call.World.Line2(call.User),
                },
                CommentLikes = new Likes(),
            };
            call.World.Comments.Add(comment);
            publication.CommentsCount = call.World.Comments.Count(x => x.PublicationId == publication.Id);
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "CommentAdded", new AddCommentNotification { Comment = comment, Count = publication.CommentsCount }, call.User.Id);

            var author = call.World.UserById(publication.AuthorId);
            if (author != null && author.Id != call.User.Id)
                call.World.Notify(author, publication.Type switch
                {
                    PublicationsType.ANNOUNCEMENT => NotificationType.PUBLICATION_ANNOUNCEMENT_COMMENT_ADDED,
                    PublicationsType.DISCUSSION => NotificationType.PUBLICATION_DISCUSSION_COMMENT_ADDED,
                    PublicationsType.POLL => NotificationType.PUBLICATION_POLL_COMMENT_ADDED,
                    _ => NotificationType.PUBLICATION_VOTING_COMMENT_ADDED,
                }, $"{comment.UserInfo.ShortName}: {publication.Title}", publication.Id);

            return new AddCommentResponse
            {
                Id = comment.Id, CreateTime = comment.CreateTime, Line2 = comment.UserInfo.Line2, CommentsCount = publication.CommentsCount,
            };
        }

        private static object DeleteComment(Call call)
        {
            var comment = call.World.Comments.FirstOrDefault(x => x.Id == call.Arg(0)) ?? throw ApiError.NotFound;
            var publication = Find(call, comment.PublicationId);
            if (comment.UserInfo?.Id != call.User.Id && publication.AuthorId != call.User.Id)
                throw ApiError.Forbidden;

            call.World.Comments.Remove(comment);
            publication.CommentsCount = call.World.Comments.Count(x => x.PublicationId == publication.Id);
            publication.LastUpdated = call.World.Now();
            Tell(call, publication.GroupId, "CommentRemoved",
                new CommentRemovedData { CommentId = comment.Id, PublicationId = publication.Id, Count = publication.CommentsCount }, call.User.Id);
            return new DeleteCommentResponse { CommentsCount = publication.CommentsCount };
        }

        private static object LikeComment(Call call)
        {
            var comment = call.World.Comments.FirstOrDefault(x => x.Id == call.Arg(0)) ?? throw ApiError.NotFound;
            var publication = Find(call, comment.PublicationId);
            var likers = LikersOf(call, comment.Id);
            if (!likers.Remove(call.User.Id))
                likers.Add(call.User.Id);

            Tell(call, publication.GroupId, "CommentUpdated", new AddCommentNotification
            {
                Comment = comment, Count = publication.CommentsCount,
            }, call.User.Id);
            return new Likes { IsLiked = likers.Contains(call.User.Id), LikesCount = likers.Count };
        }
    }
}
