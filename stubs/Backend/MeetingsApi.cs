// A stand-in of the app's backend, written for this project: the general meetings of an association. Each owner of
// a flat is a participant; their votes, offline and notified marks and uploaded signed files are kept, and the
// results are counted from them. Signing through the state's signature service is not rebuilt: a file's sign link
// is a link of the stand-in's own, which nothing behind it answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Users.DTO;

namespace Backend
{
    internal static class MeetingsApi
    {
        private sealed class Vote
        {
            public bool Offline { get; set; }

            public bool Notified { get; set; }

            public Dictionary<string, bool> Answers { get; } = new Dictionary<string, bool>();

            public string InvitationFile { get; set; }

            public string VotingListFile { get; set; }
        }

        public static void Register(BackendServer server)
        {
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetUnsignedMeetings, call =>
                Meetings(call).Where(x => x.Meeting.Status == MeetingStatus.IN_PROGRESS && Own(call, x.Meeting) is { } own && VoteOf(call, own).Answers.Count == 0)
                   .Select(x => Simple(x.Meeting)).ToList());
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetMeetingsByAssociation, call =>
                World.Page(Meetings(call).Where(x => x.Association.Id == call.Arg(0)).Select(x => Simple(x.Meeting)), call.Int(1, 0), call.Int(2, 20)));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetMeeting, call => Full(call, Find(call, call.Arg(0)).Meeting));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetSignLink, call =>
            {
                var (meeting, _) = ByFile(call, call.Arg(1));
                return meeting.Id == call.Arg(0)
                    ? new DeeplinkResponse { Deeplink = $"{call.World.BaseUri}/sign/{Uri.EscapeDataString(meeting.Id)}/{Uri.EscapeDataString(call.Arg(1))}" }
                    : throw ApiError.NotFound;
            });
            server.Map("PUT", ApiType.Organization, MeetingApiCommand.SetVotingList, call =>
            {
                var meeting = Find(call, call.Arg(0)).Meeting;
                var own = Own(call, meeting) ?? throw ApiError.Forbidden;
                if (meeting.Status != MeetingStatus.VOTING_LIST_SIGNING)
                    throw new ApiError(400, "meeting_finished");
                foreach (var (agendaId, vote) in call.Read<Dictionary<string, bool>>() ?? new Dictionary<string, bool>())
                    VoteOf(call, own).Answers[agendaId] = vote;
                Changed(call, meeting, own);
                return null;
            });
            server.Map("POST", ApiType.Organization, MeetingApiCommand.GetMeetingsParticipants, Participants);
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetMeetingsParticipant, call => ParticipantView(call, FindParticipant(call, call.Arg(0))));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.ChangeOffline, call => Mark(call, x => x.Offline = !x.Offline));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.ChangeNotified, call => Mark(call, x => x.Notified = !x.Notified));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.DeleteVotingList, call => Mark(call, x =>
            {
                x.VotingListFile = null;
                x.Answers.Clear();
            }));
            server.Map("POST", ApiType.Organization, MeetingApiCommand.SetParticipantAnswers, call =>
            {
                var answers = call.Read<List<SetParticipantAnswersData>>() ?? new List<SetParticipantAnswersData>();
                Mark(call, x => answers.ForEach(a => x.Answers[a.AnswerId] = a.VoteFor));
                return new object();
            });
            server.Map("POST", ApiType.Organization, MeetingApiCommand.NotifyParticipants, call =>
            {
                var (association, meeting) = Find(call, call.Arg(0));
                foreach (var participant in ParticipantsOf(call, meeting))
                {
                    VoteOf(call, participant).Notified = true;
                    call.World.Notify(participant.User, NotificationType.MEETING, $"{association.Name}: {meeting.Place}", meeting.Id);
                }

                return new object();
            });
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetVotingResults, Results);
            server.Map("GET", ApiType.Organization, MeetingApiCommand.GetParticipantsCount, call =>
            {
                var meeting = Find(call, call.Arg(0)).Meeting;
                var votes = ParticipantsOf(call, meeting).Select(x => (x.User, Vote: VoteOf(call, x))).ToList();
                return new ParticipantsCountResponse
                {
                    InvitationSigned = votes.Count(x => x.Vote.InvitationFile != null), InvitationNotSigned = votes.Count(x => x.Vote.InvitationFile == null),
                    VotingListSigned = votes.Count(x => x.Vote.VotingListFile != null), VotingListNotSigned = votes.Count(x => x.Vote.VotingListFile == null),
                    Offline = votes.Count(x => x.Vote.Offline), Online = votes.Count(x => !x.Vote.Offline),
                    Registered = votes.Count, NotRegistered = 0, Registration = 0,
                };
            });
            server.Map("GET", ApiType.Organization, MeetingApiCommand.StartVotingListSigning, call => SetStatus(call, MeetingStatus.VOTING_LIST_SIGNING));
            server.Map("GET", ApiType.Organization, MeetingApiCommand.FinishMeeting, call => SetStatus(call, MeetingStatus.FINISHED));
            server.Map("PUT", ApiType.Organization, MeetingApiCommand.ChangeMeetingFinishDate, call =>
            {
                var meeting = Managed(call, call.Arg(0));
                meeting.Date = call.Read<ChangeMeetingFinishDate>()?.Date ?? meeting.Date;
                Changed(call, meeting, null);
                return new object();
            });
            server.Map("DELETE", ApiType.Organization, MeetingApiCommand.DeleteMeetingFile, call =>
            {
                var (meeting, participant) = ByFile(call, call.Arg(0));
                var vote = VoteOf(call, participant);
                if (call.Arg(0) == InvitationId(participant))
                    vote.InvitationFile = null;
                else
                    vote.VotingListFile = null;
                Changed(call, meeting, participant);
                return Full(call, meeting);
            });
            server.Map("GET", ApiType.Organization, MeetingApiCommand.DownloadFile, call =>
            {
                string code = call.Arg(0);
                if (code != null && code.StartsWith("pf-", StringComparison.Ordinal))
                {
                    var (_, participant) = ByFile(call, code);
                    code = code == InvitationId(participant) ? VoteOf(call, participant).InvitationFile : VoteOf(call, participant).VotingListFile;
                    if (code == null && call.Arg(0) == VotingListId(participant))
                        return VotingListToSign(call, participant);
                }

                var file = call.World.Files.GetValueOrDefault(code ?? string.Empty) ?? throw ApiError.NotFound;
                return new FileReply(file.Bytes, file.ContentType);
            });
            server.Map("POST", ApiType.Organization, MeetingApiCommand.UploadFile, call =>
            {
                var (meeting, participant) = ByFile(call, call.Arg(0));
                string code = Storage.Keep(call.World, call.Upload ?? throw new ApiError(400, "file_required"));
                if (call.Arg(0) == InvitationId(participant))
                    VoteOf(call, participant).InvitationFile = code;
                else
                    VoteOf(call, participant).VotingListFile = code;
                Changed(call, meeting, participant);
                return ParticipantView(call, participant);
            });
        }

        private sealed record Participant(string Id, FullMeeting Meeting, UserRecord User, List<SeedApartment> Apartments);

        private static IEnumerable<(SeedAssociation Association, FullMeeting Meeting)> Meetings(Call call) =>
            call.World.ApprovedApartments(call.User).Select(x => x.Association).Distinct()
               .SelectMany(a => a.Meetings.Select(m => (a, m)));

        private static (SeedAssociation Association, FullMeeting Meeting) Find(Call call, string meetingId)
        {
            var found = Meetings(call).FirstOrDefault(x => x.Meeting.Id == meetingId);
            return found.Meeting == null ? throw ApiError.NotFound : found;
        }

        private static FullMeeting Managed(Call call, string meetingId) =>
            call.User.Manager ? Find(call, meetingId).Meeting : throw ApiError.Forbidden;

        private static object SetStatus(Call call, MeetingStatus status)
        {
            var meeting = Managed(call, call.Arg(0));
            meeting.Status = status;
            Changed(call, meeting, null);
            return new object();
        }

        /// <summary>
        /// The participants: every owner of a flat in the meeting's association.
        /// </summary>
        private static List<Participant> ParticipantsOf(Call call, FullMeeting meeting) =>
            call.World.Users.Values.Select(user => (user, homes: call.World.ApprovedApartments(user)
                   .Where(x => x.Association.Id == meeting.Association.Id && x.Membership.Role == RoleInApartment.OWNER).Select(x => x.Apartment).ToList()))
               .Where(x => x.homes.Count > 0)
               .Select(x => new Participant($"part-{meeting.Id}-{x.user.Id}", meeting, x.user, x.homes)).ToList();

        private static Participant Own(Call call, FullMeeting meeting) => ParticipantsOf(call, meeting).FirstOrDefault(x => x.User.Id == call.User.Id);

        private static Participant FindParticipant(Call call, string participantId) =>
            Meetings(call).SelectMany(x => ParticipantsOf(call, x.Meeting)).FirstOrDefault(x => x.Id == participantId) ?? throw ApiError.NotFound;

        private static string InvitationId(Participant participant) => $"pf-inv-{participant.Id}";

        private static string VotingListId(Participant participant) => $"pf-vl-{participant.Id}";

        private static (FullMeeting Meeting, Participant Participant) ByFile(Call call, string fileId)
        {
            var participant = Meetings(call).SelectMany(x => ParticipantsOf(call, x.Meeting))
               .FirstOrDefault(x => InvitationId(x) == fileId || VotingListId(x) == fileId) ?? throw ApiError.NotFound;
            return participant.User.Id == call.User.Id || call.User.Manager ? (participant.Meeting, participant) : throw ApiError.Forbidden;
        }

        private static Vote VoteOf(Call call, Participant participant) => call.World.State<Vote>(participant.Id);

        private static object Mark(Call call, Action<Vote> change)
        {
            var participant = FindParticipant(call, call.Arg(0));
            if (!call.User.Manager && participant.User.Id != call.User.Id)
                throw ApiError.Forbidden;
            change(VoteOf(call, participant));
            Changed(call, participant.Meeting, participant);
            return ParticipantView(call, participant);
        }

        private static void Changed(Call call, FullMeeting meeting, Participant participant)
        {
            foreach (var member in ParticipantsOf(call, meeting))
                call.World.Push(member.User.Id, participant == null ? "MeetingUpdated" : "ParticipantsUpdated",
                    new MeetingUpdatedSocketData { MeetingId = meeting.Id, ParticipantId = participant?.Id });
        }

        private static SimpleMeeting Simple(FullMeeting meeting) => new SimpleMeeting
        {
            Id = meeting.Id, Place = meeting.Place, Status = meeting.Status, StartDate = meeting.StartDate, Date = meeting.Date,
            Association = meeting.Association, Type = meeting.Type,
        };

        private static FullMeeting Full(Call call, FullMeeting meeting)
        {
            var view = Json.Copy(meeting);
            var own = Own(call, meeting);
            if (own != null)
            {
                var vote = VoteOf(call, own);
                view.Invitation = Invitation(call, own);
                view.VotingList = VotingList(call, own);
                view.Agendas = meeting.Agendas.Select(x =>
                {
                    var agenda = Json.Copy(x);
                    agenda.Answer = vote.Answers.TryGetValue(x.Id, out bool answer) ? answer : null;
                    return agenda;
                }).ToList();
            }

            return view;
        }

        private static Invitation Invitation(Call call, Participant participant)
        {
            var vote = VoteOf(call, participant);
            return new Invitation
            {
                ParticipantFileId = InvitationId(participant), FileId = vote.InvitationFile, Signed = vote.InvitationFile != null,
                SignedOffline = vote.Offline && vote.InvitationFile != null, Notified = vote.Notified, UploadedByTenant = vote.InvitationFile != null,
                SignStatus = vote.InvitationFile == null ? SignStatus.NOT_SIGNED : SignStatus.SIGNED_ONLINE_UNCHECKED,
            };
        }

        private static VotingList VotingList(Call call, Participant participant)
        {
            var vote = VoteOf(call, participant);
            return new VotingList
            {
                ParticipantFileId = VotingListId(participant), FileId = vote.VotingListFile ?? (vote.Answers.Count > 0 ? VotingListId(participant) : null),
                Signed = vote.VotingListFile != null, SignAvailable = vote.VotingListFile == null && participant.Meeting.Status == MeetingStatus.VOTING_LIST_SIGNING,
                SignedOffline = vote.Offline && vote.VotingListFile != null, AnswersPresent = vote.Answers.Count > 0,
                UploadedByTenant = vote.VotingListFile != null,
                SignStatus = vote.VotingListFile == null ? SignStatus.NOT_SIGNED : SignStatus.SIGNED_ONLINE_UNCHECKED,
            };
        }

        /// <summary>
        /// The participant's voting list with their answers, as it goes to be signed before a signed copy is uploaded.
        /// </summary>
        private static FileReply VotingListToSign(Call call, Participant participant)
        {
            var vote = VoteOf(call, participant);
            var text = new StringBuilder($"Voting list. {participant.Meeting.Place}, {participant.Meeting.Date:dd.MM.yyyy}. {World.FullName(participant.User)}\n");
            foreach (var agenda in participant.Meeting.Agendas)
                text.AppendLine($"{agenda.Title}: {(vote.Answers.TryGetValue(agenda.Id, out bool answer) ? (answer ? "for" : "against") : "-")}");
            return new FileReply(Encoding.UTF8.GetBytes(text.ToString()), "text/plain");
        }

        private static MeetingParticipant ParticipantView(Call call, Participant participant)
        {
            var vote = VoteOf(call, participant);
            var user = participant.User;
            var name = call.World.UserName(user);
            return new MeetingParticipant
            {
                Id = participant.Id, Offline = vote.Offline, Answered = vote.Answers.Count > 0,
                Invitation = Invitation(call, participant), VotingList = VotingList(call, participant),
                User = new MeetingParticipantUser
                {
                    UserId = user.Id, UserAvatar = user.Profile.AvatarLink, UserLogin = new UserLogin { Number = user.Phone },
                    Phones = new List<UserLogin> { new UserLogin { Number = user.Phone } }, OwnerName = name, UserName = name,
                    UserStatus = RegistrationStatus.ACTIVE, Position = user.Position,
                },
                Answers = participant.Meeting.Agendas.Select(x => new Agenda
                {
                    Id = x.Id, Title = x.Title, Description = x.Description, OfflineOnly = x.OfflineOnly,
                    Answer = vote.Answers.TryGetValue(x.Id, out bool answer) ? answer : null,
                }).ToList(),
                Apartments = participant.Apartments.Select(x => new MeetingParticipantApartment
                {
                    Id = x.Id, Type = x.Type, Name = x.Number, Number = x.Number, Pan = x.Pan, Size = (float)x.Size, LivingSize = (float)x.LivingSize,
                    HeatingSize = (float)x.HeatingSize, Floor = x.Floor, Rooms = x.Rooms,
                    Owner = new MeetingParticipantOwner { OwnerSize = (float)x.Size, OwnershipPartNumerator = 1, OwnershipPartDenominator = 1 },
                }).ToList(),
            };
        }

        private static object Participants(Call call)
        {
            var meeting = Find(call, call.Arg(0)).Meeting;
            var filter = call.Read<MeetingParticipantsFilterData>() ?? new MeetingParticipantsFilterData();
            var all = ParticipantsOf(call, meeting);
            var found = all.Where(x => ProfileApi.Matches(World.FullName(x.User), filter.Query) &&
                                       (filter.Offline == null || VoteOf(call, x).Offline == filter.Offline) &&
                                       (filter.VotingListSigned == null || (VoteOf(call, x).VotingListFile != null) == filter.VotingListSigned) &&
                                       (filter.InvitationSigned == null || (VoteOf(call, x).InvitationFile != null) == filter.InvitationSigned));
            Dictionary<string, int> Split(Func<Vote, bool> test) => new Dictionary<string, int>
            {
                ["true"] = all.Count(x => test(VoteOf(call, x))), ["false"] = all.Count(x => !test(VoteOf(call, x))),
            };
            return new MeetingParticipantsResponse
            {
                Participants = World.Page(found.Select(x => ParticipantView(call, x)), call.Int(1, 0), call.Int(2, 20)),
                CanNotify = call.User.Manager,
                Offline = Split(x => x.Offline),
                VotingListSigned = Split(x => x.VotingListFile != null),
                InvitationSigned = Split(x => x.InvitationFile != null),
            };
        }

        private static object Results(Call call)
        {
            var meeting = Find(call, call.Arg(0)).Meeting;
            var participants = ParticipantsOf(call, meeting);
            double total = participants.Sum(x => x.Apartments.Sum(a => a.Size));
            VoteResult Count(IEnumerable<Participant> voters)
            {
                var list = voters.ToList();
                double size = list.Sum(x => x.Apartments.Sum(a => a.Size));
                return new VoteResult
                {
                    Participants = list.Count, Apartments = list.Sum(x => x.Apartments.Count), Size = size,
                    Percent = meeting.VotesCalculation == MeetingVotesCalculation.BY_SIZE
                        ? (total == 0 ? 0 : 100 * size / total)
                        : (participants.Count == 0 ? 0 : 100.0 * list.Count / participants.Count),
                };
            }

            return new VotingResultsResponse
            {
                Items = meeting.Agendas.Select(agenda =>
                {
                    var forIt = Count(participants.Where(x => VoteOf(call, x).Answers.TryGetValue(agenda.Id, out bool v) && v));
                    var against = Count(participants.Where(x => VoteOf(call, x).Answers.TryGetValue(agenda.Id, out bool v) && !v));
                    var none = Count(participants.Where(x => !VoteOf(call, x).Answers.ContainsKey(agenda.Id)));
                    return new VotingResultItem
                    {
                        Id = agenda.Id, Title = agenda.Title, Description = agenda.Description, OfflineOnly = agenda.OfflineOnly,
                        ForResults = forIt, AgainstResults = against, NotVotedResults = none, AcceptPercent = forIt.Percent,
                        Accepted = forIt.Percent > 50, Total = meeting.VotesCalculation == MeetingVotesCalculation.BY_SIZE ? total : participants.Count,
                    };
                }).ToList(),
            };
        }
    }
}
