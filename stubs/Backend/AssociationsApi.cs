// A stand-in of the app's backend, written for this project: the user's flats and addresses, the tenants and their
// invites, neighbours, the association's info desk, documents and finances, and the money of a flat: tariffs,
// counters and their readings, bills, accruals and payments. A payment answers a LiqPay page on this server that is
// never paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.DTO.UserAddresses;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.Units.Associations.DTO.Neighbours;
using VALBETRA.Core.Units.Associations.DTO.Finances;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Users.Models;
using Apartment = VALBETRA.Core.Units.Associations.Models.UserAddresses.Apartment;
using Association = VALBETRA.Core.Units.Associations.Models.UserAddresses.Association;

namespace Backend
{
    internal static class AssociationsApi
    {
        /// <summary>
        /// A payment the app asked for: its page is shown, and it stays unpaid.
        /// </summary>
        private sealed class PaymentOrder
        {
            public string AssociationId { get; set; }

            public double Amount { get; set; }

            public List<string> Apartments { get; set; }
        }

        public static void Register(BackendServer server)
        {
            server.Map("GET", ApiType.Users, ApartmentsApiCommand.UserApartments, call =>
                call.User.Memberships.Select(x => UserApartmentOf(call.World, call.User, x)).ToList());
            server.Map("GET", ApiType.Users, ApartmentsApiCommand.AddToApartment, AddToApartment);
            server.Map("POST", ApiType.Users, ApartmentsApiCommand.DeleteFromAssociation, call =>
                LeaveWhere(call, x => call.World.Apartment(x.ApartmentId).Association.Id == call.Arg(0)));
            server.Map("POST", ApiType.Users, ApartmentsApiCommand.DeleteFromBuilding, call =>
                LeaveWhere(call, x => call.World.Apartment(x.ApartmentId).Apartment.BuildingId == call.Arg(0)));

            server.Map("GET", ApiType.Users, UserAddressApiCommand.GetUserAddresses, call => Cards(call));
            server.Map("POST", ApiType.Users, UserAddressApiCommand.AddRequestedAddress, call =>
            {
                var data = call.Read<AddAddressRequestData>() ?? throw new ApiError(400, "bad_request");
                string address = string.Join(", ", new[] { data.Address, data.BuildingNumber, data.ApartmentNumber }.Where(x => !string.IsNullOrEmpty(x)));
                call.User.RequestedAddresses.Add(new RequestedAddress { Id = call.World.NewId("addr"), Address = address });
                call.World.Console.WriteLine($"[backend] address requested by {call.User.Id}: {address}");
                return Cards(call);
            });
            server.Map("DELETE", ApiType.Users, UserAddressApiCommand.DeleteRequestedAddress, call =>
            {
                call.User.RequestedAddresses.RemoveAll(x => x.Id == call.Arg(0));
                return Cards(call);
            });

            server.Map("GET", ApiType.Users, TenantsApiCommand.GetTenants, GetTenants);
            server.Map("POST", ApiType.Users, TenantsApiCommand.CheckUser, call =>
            {
                string login = call.Read<CheckUserData>()?.Login;
                // no user has this phone yet: the app invites a new one by name
                return new CheckUserResponse { UserId = call.World.UserByPhone(login)?.Id };
            });
            server.Map("POST", ApiType.Users, TenantsApiCommand.InviteUser, Invite);
            server.Map("GET", ApiType.Organization, TenantsApiCommand.ApproveUser, Approve);
            server.Map("POST", ApiType.Users, NeighboursApiCommand.SearchNeighbours, Neighbours);
            server.Map("GET", ApiType.Associations, NeighboursApiCommand.GetBuildingSectionInfo, call =>
            {
                var building = call.World.Seed.Associations.SelectMany(x => x.Buildings).FirstOrDefault(x => x.Id == call.Arg(0)) ?? throw ApiError.NotFound;
                return new List<BuildingSections> { new BuildingSections { Id = building.Id, Name = building.Number, Sections = building.Sections } };
            });

            server.Map("GET", ApiType.Associations, AssociationsApiCommand.GetApartmentInfo, call =>
            {
                var apartment = Own(call, call.Arg(0)).Apartment;
                return new ApartmentInfo
                {
                    Type = apartment.Type.ToString(), Number = apartment.Number, Section = apartment.Section, Floor = apartment.Floor,
                    Rooms = apartment.Rooms, PersonalNumber = apartment.Pan, Size = apartment.Size, LivingSize = apartment.LivingSize,
                    HeatingSize = apartment.HeatingSize,
                };
            });
            server.Map("GET", ApiType.Associations, AssociationsApiCommand.GetCharacteristics, call =>
            {
                var association = call.World.Seed.Associations.FirstOrDefault(x => x.Buildings.Any(b => b.Id == call.Arg(0))) ?? throw ApiError.NotFound;
                return World.Page(Member(call, association.Id).Characteristics, call.Int(1, 0), call.Int(2, 20));
            });
            server.Map("GET", ApiType.Associations, AssociationsApiCommand.GetInfoDesk, call => Member(call, call.Arg(0)).InfoDesk);
            server.Map("GET", ApiType.Associations, AssociationsApiCommand.GetPositions, call =>
            {
                var association = Member(call, call.Arg(0));
                var staff = call.World.Users.Values.Where(x => x.Position != null && call.World.ApprovedApartments(x).Any(a => a.Association == association));
                return World.Page(staff.Select(x => new PositionInfo
                {
                    UserId = x.Id, UserName = World.FullName(x), UserAvatarLink = x.Profile.AvatarLink, PositionName = x.Position,
                }), call.Int(1, 0), call.Int(2, 20));
            });

            server.Map("GET", ApiType.Organization, DocumentsApiCommand.GetDocumentCategoriesTree, call => Member(call, call.Arg(0)).DocumentCategories);
            server.Map("GET", ApiType.Organization, DocumentsApiCommand.GetDocuments, call =>
            {
                var association = Member(call, call.Arg(0));
                var documents = association.Documents.TryGetValue(call.Arg(1) ?? string.Empty, out var list)
                    ? list
                    : association.Documents.Values.SelectMany(x => x);
                return World.Page(documents.OrderByDescending(x => x.DocumentDate), call.Int(2, 0), call.Int(3, 20));
            });

            RegisterCounters(server);
            RegisterMoney(server);
            RegisterFinances(server);
        }

        #region Flats

        /// <summary>
        /// The association of the id, if the user has an approved flat in it.
        /// </summary>
        public static SeedAssociation Member(Call call, string associationId)
        {
            var association = call.World.Association(associationId);
            return call.World.ApprovedApartments(call.User).Any(x => x.Association == association) ? association : throw ApiError.Forbidden;
        }

        /// <summary>
        /// The flat of the id, if it is one of the user's approved flats.
        /// </summary>
        public static (SeedAssociation Association, SeedBuilding Building, SeedApartment Apartment, Membership Membership) Own(Call call, string apartmentId)
        {
            var found = call.World.ApprovedApartments(call.User).FirstOrDefault(x => x.Apartment.Id == apartmentId);
            return found.Apartment == null ? throw ApiError.Forbidden : found;
        }

        public static UserApartment UserApartmentOf(World world, UserRecord user, Membership membership)
        {
            var (association, building, apartment) = world.Apartment(membership.ApartmentId);
            var requests = world.Users.Values.SelectMany(x => x.Memberships).Where(x => x.ApartmentId == apartment.Id).ToList();
            bool owner = membership.Role == RoleInApartment.OWNER && membership.Status == ApartmentStatus.APPROVED;
            var section = building.Sections.FirstOrDefault(x => x.SectionName == apartment.Section);
            var allowed = new List<VALBETRA.Core.Units.Publications.Enums.VotingType> { VALBETRA.Core.Units.Publications.Enums.VotingType.BY_COUNT };
            return new UserApartment
            {
                UserApartmentId = membership.Id, ApartmentId = apartment.Id, ApartmentNumber = apartment.Number, RoleInApartment = membership.Role,
                Status = membership.Status, AssociationType = association.Type, ApartmentType = apartment.Type, AssociationName = association.Name,
                AssociationLogoLink = association.LogoLink, AssociationCoverLink = association.CoverLink, AssociationId = association.Id,
                BuildingId = building.Id, RegionName = association.RegionName, CityName = association.City, CityType = association.CityType,
                StreetName = association.Street, StreetType = association.StreetType, BuildingNumber = building.Number,
                SectionNumber = section?.SectionName, SectionType = section == null ? null : SectionType.ENTRANCE,
                WaitingForApprovalRequestsCount = owner ? requests.Count(x => x.Status == ApartmentStatus.PENDING) : 0,
                InvitedRequestsCount = owner ? requests.Count(x => x.Status == ApartmentStatus.INVITED) : 0,
                ActionsFromApartment = new ActionsFromApartment
                {
                    AnswerPoll = true, AnswerVoting = membership.Role == RoleInApartment.OWNER, CreateDiscussion = true, CreatePoll = true,
                    CreateVoting = user.Manager,
                },
                FinanceEnabled = association.Finance, DemoAssociation = association.Demo,
                ApartmentGroups = new List<string> { association.GroupId, building.GroupId },
                PersonalAccountNumber = apartment.Pan, Size = apartment.Size, LivingSize = apartment.LivingSize, HeatingSize = apartment.HeatingSize,
                Empties = new Dictionary<string, EmptyInfo>(),
                AllowedVotingTypes = allowed,
                BuildingsCount = association.Buildings.Count,
            };
        }

        private static UserCards Cards(Call call)
        {
            var cards = call.User.Memberships.Select(x => (x, call.World.Apartment(x.ApartmentId))).GroupBy(x => x.Item2.Association)
               .Select(home => new Card
               {
                   Association = new Association
                   {
                       Id = home.Key.Id, Name = home.Key.Name, Type = home.Key.Type, Address = home.Key.Address, City = home.Key.City,
                       LogoLink = home.Key.LogoLink, CoverLink = home.Key.CoverLink, Finance = home.Key.Finance, MeetingEnabled = home.Key.MeetingEnabled, Demo = home.Key.Demo,
                       BuildingsCount = home.Key.Buildings.Count, GroupIds = new List<string> { home.Key.GroupId },
                       AllowedVotingTypes = new List<VotingType> { VotingType.BY_COUNT },
                       PublicationTypesAllowedToCreate = call.User.Manager
                           ? new List<PublicationsType> { PublicationsType.ANNOUNCEMENT, PublicationsType.DISCUSSION, PublicationsType.POLL, PublicationsType.VOTING }
                           : new List<PublicationsType> { PublicationsType.DISCUSSION, PublicationsType.POLL },
                       PublicationTypesAllowedToAnswer = new List<PublicationsType> { PublicationsType.POLL, PublicationsType.VOTING },
                       Empties = new Dictionary<string, EmptyInfo>(),
                       Apartments = home.Select(x => new Apartment
                       {
                           ApartmentId = x.Item2.Apartment.Id, UserApartmentId = x.x.Id, BuildingId = x.Item2.Building.Id,
                           BuildingName = $"{home.Key.Street}, {x.Item2.Building.Number}",
                           FullName = $"{home.Key.Street}, {x.Item2.Building.Number}, {x.Item2.Apartment.Number}", ShortName = x.Item2.Apartment.Number,
                           Type = x.Item2.Apartment.Type, Status = x.x.Status, RoleInApartment = x.x.Role, Pan = x.Item2.Apartment.Pan,
                           Size = x.Item2.Apartment.Size, LivingSize = x.Item2.Apartment.LivingSize, HeatingSize = x.Item2.Apartment.HeatingSize,
                           Empties = new Dictionary<string, EmptyInfo>(),
                       }).ToList(),
                   },
               });
            return new UserCards
            {
                Cards = cards.Concat(call.User.RequestedAddresses.Select(x => new Card { Address = x })).ToList(),
                Empties = new Dictionary<string, EmptyInfo>(),
            };
        }

        /// <summary>
        /// The user's flats changed: the tokens they hold carry old permissions, so the next call renews them.
        /// </summary>
        public static void FlatsChanged(World world, UserRecord user, string type, object data)
        {
            world.RevokeAccessTokens(user);
            world.Push(user.Id, type, data);
        }

        private static object AddToApartment(Call call)
        {
            var (association, building, apartment) = call.World.Apartment(call.Arg(0));
            if (!Enum.TryParse(call.Arg(1), out RoleInApartment role))
                throw new ApiError(400, "bad_request");

            var membership = call.User.Memberships.FirstOrDefault(x => x.ApartmentId == apartment.Id);
            var owners = call.World.Users.Values.Where(x => x.Id != call.User.Id &&
                                                            x.Memberships.Any(m => m.ApartmentId == apartment.Id && m.Role == RoleInApartment.OWNER &&
                                                                                   m.Status == ApartmentStatus.APPROVED)).ToList();
            if (membership?.Status == ApartmentStatus.INVITED)
            {
                membership.Status = ApartmentStatus.APPROVED;
            }
            else if (membership == null)
            {
                membership = new Membership { Id = call.World.NewId("ua"), ApartmentId = apartment.Id, Role = role };
                call.User.Memberships.Add(membership);
                membership.Status = owners.Count == 0 ? ApartmentStatus.APPROVED : ApartmentStatus.PENDING;
            }

            var view = UserApartmentOf(call.World, call.User, membership);
            if (membership.Status == ApartmentStatus.PENDING)
            {
                foreach (UserRecord owner in owners)
                {
                    call.World.Push(owner.Id, "ApartmentApplication", UserApartmentOf(call.World, owner, owner.Memberships.First(x => x.ApartmentId == apartment.Id)));
                    call.World.Notify(owner, NotificationType.APARTMENT_APPLICATION,
                        $"{World.FullName(call.User)} asks to join {association.Street}, {building.Number}, {apartment.Number}", membership.Id, apartment.Id);
                }
            }
            else
            {
                FlatsChanged(call.World, call.User, "ApartmentAdded", view);
            }

            return new object();
        }

        private static object LeaveWhere(Call call, Func<Membership, bool> which)
        {
            var left = call.User.Memberships.Where(which).ToList();
            foreach (Membership membership in left)
            {
                call.User.Memberships.Remove(membership);
                FlatsChanged(call.World, call.User, "ApartmentRemoved", UserApartmentOf(call.World, call.User, membership));
            }

            return null;
        }

        private static NotApprovedUserResponse Requests(World world, string apartmentId)
        {
            var requests = world.Users.Values.SelectMany(x => x.Memberships).Where(x => x.ApartmentId == apartmentId).ToList();
            return new NotApprovedUserResponse
            {
                InvitedRequestsCount = requests.Count(x => x.Status == ApartmentStatus.INVITED),
                WaitingForApprovalRequestsCount = requests.Count(x => x.Status == ApartmentStatus.PENDING),
            };
        }

        private static object GetTenants(Call call)
        {
            var apartment = Own(call, call.Arg(0)).Apartment;
            var tenants = from user in call.World.Users.Values
                          from membership in user.Memberships
                          where membership.ApartmentId == apartment.Id
                          select new Tenant
                          {
                              UserId = user.Id, ApplicationId = membership.Id, FirstName = user.Profile.Firstname, LastName = user.Profile.Lastname,
                              PhoneNumber = user.Phone, AvatarLink = user.Profile.AvatarLink, RoleInApartment = membership.Role,
                              UserStatus = user.Password == null && user.Profile.Firstname == null ? RegistrationStatus.REGISTRATION : RegistrationStatus.ACTIVE,
                              ApartmentStatus = membership.Status,
                          };
            return World.Page(tenants, call.Int(1, 0), call.Int(2, 50));
        }

        private static object Invite(Call call)
        {
            var data = call.Read<InviteUserData>() ?? throw new ApiError(400, "bad_request");
            var (association, building, apartment, _) = Own(call, data.ApartmentId);
            var invitee = call.World.UserByPhone(data.Login) ?? call.World.NewUser(data.Login, data.FirstName, data.LastName);
            if (invitee.Memberships.Any(x => x.ApartmentId == apartment.Id))
                throw new ApiError(400, "user_already_added");

            var membership = new Membership
            {
                Id = call.World.NewId("ua"), ApartmentId = apartment.Id, Role = data.RoleInApartment, Status = ApartmentStatus.INVITED, InvitedBy = call.User.Id,
            };
            invitee.Memberships.Add(membership);
            call.World.Push(invitee.Id, "ApartmentInvite", UserApartmentOf(call.World, invitee, membership));
            call.World.Notify(invitee, NotificationType.APARTMENT_INVITE_BY_USER,
                $"{World.FullName(call.User)} invites you to {association.Street}, {building.Number}, {apartment.Number}", membership.Id, apartment.Id);
            return Requests(call.World, apartment.Id);
        }

        private static object Approve(Call call)
        {
            var applicant = call.World.Users.Values.FirstOrDefault(x => x.Memberships.Any(m => m.Id == call.Arg(0))) ?? throw ApiError.NotFound;
            var membership = applicant.Memberships.First(x => x.Id == call.Arg(0));
            var (association, _, apartment) = call.World.Apartment(membership.ApartmentId);
            bool allowed = call.World.ApprovedApartments(call.User).Any(x =>
                (x.Apartment == apartment && x.Membership.Role == RoleInApartment.OWNER) || (call.User.Manager && x.Association == association));
            if (!allowed || membership.Status != ApartmentStatus.PENDING)
                throw ApiError.Forbidden;

            if (call.Bool(1))
            {
                membership.Status = ApartmentStatus.APPROVED;
                FlatsChanged(call.World, applicant, "ApartmentApplicationApprove", UserApartmentOf(call.World, applicant, membership));
                call.World.Notify(applicant, NotificationType.APARTMENT_APPLICATION_APPROVED, $"{association.Name}: {apartment.Number}", membership.Id, apartment.Id);
            }
            else
            {
                applicant.Memberships.Remove(membership);
                FlatsChanged(call.World, applicant, "ApartmentRemoved", UserApartmentOf(call.World, applicant, membership));
            }

            return Requests(call.World, apartment.Id);
        }

        private static object Neighbours(Call call)
        {
            var association = Member(call, call.Arg(0));
            string building = call.Arg(1), section = call.Arg(3);
            int? floor = int.TryParse(call.Arg(2), out int value) ? value : null;
            string query = call.Read<SearchUserData>()?.Query;
            var neighbours = from user in call.World.Users.Values
                             where user.Id != call.User.Id && ProfileApi.Matches(World.FullName(user), query)
                             let homes = call.World.ApprovedApartments(user).Where(x => x.Association == association &&
                                                                                        (building == null || x.Building.Id == building) &&
                                                                                        (floor == null || x.Apartment.Floor == floor) &&
                                                                                        (section == null || x.Building.Sections.Any(s => s.Id == section && s.SectionName == x.Apartment.Section)))
                             where homes.Any()
                             select new ShortUser
                             {
                                 Id = user.Id, FirstName = user.Profile.Firstname, LastName = user.Profile.Lastname, AvatarLink = user.Profile.AvatarLink,
                                 UserLine = call.World.Line2(user),
                             };
            return World.Page(neighbours.OrderBy(x => x.LastName), call.Int(4, 0), call.Int(5, 20));
        }

        #endregion

        #region Counters

        private static void RegisterCounters(BackendServer server)
        {
            server.Map("GET", ApiType.Accrual, CountersApiCommand.GetCounters, call => Own(call, call.Arg(0)).Apartment.Counters);
            server.Map("GET", ApiType.Accrual, CountersApiCommand.GetCounterIndications, call =>
            {
                var (counter, _) = FindCounter(call, call.Arg(0));
                var period = Month(DateTime.ParseExact(call.Arg(1) ?? throw new ApiError(400, "bad_request"), "yyyy-MM-dd", CultureInfo.InvariantCulture));
                var view = Json.Copy(counter);
                var last = History(call, counter).LastOrDefault(x => x.Period <= period);
                // a month with no reading yet: its zones start where the last reading ended
                view.Indication = last?.Period == period ? last : new IndicationInfo
                {
                    Period = period, AuthorType = CounterIndicationAuthorType.NO_INDICATION,
                    Indications = Enumerable.Range(1, Math.Max(counter.Zones, 1)).ToDictionary(x => x, x => new IndicationValue
                    {
                        Start = last?.Indications != null && last.Indications.TryGetValue(x, out var before) ? before.End : 0,
                    }),
                };
                return view;
            });
            server.Map("GET", ApiType.Accrual, CountersApiCommand.GetCounterWithInitialIndications, call =>
            {
                var (counter, _) = FindCounter(call, call.Arg(0));
                var view = Json.Copy(counter);
                view.Indication = History(call, counter).FirstOrDefault() ?? counter.Indication;
                return view;
            });
            server.Map("GET", ApiType.Accrual, CountersApiCommand.GetCounterConsumption, call =>
            {
                var (counter, _) = FindCounter(call, call.Arg(0));
                var consumption = Json.Copy<CounterBase>(counter);
                var result = Newtonsoft.Json.Linq.JObject.FromObject(consumption, Json.Serializer).ToObject<CounterConsumption>(Json.Serializer);
                result.Consumption = History(call, counter).Where(x => x.Period.Year == call.Int(1, DateTime.Today.Year)).ToList();
                return result;
            });
            server.Map("PUT", ApiType.Accrual, CountersApiCommand.SetCounterIndications, call =>
            {
                var (counter, _) = FindCounter(call, call.Arg(0));
                var indication = call.Read<IndicationInfo>() ?? throw new ApiError(400, "bad_request");
                indication.Period = Month(indication.Period);
                var history = History(call, counter);
                var previous = history.LastOrDefault(x => x.Period < indication.Period);
                var replaced = history.FirstOrDefault(x => x.Period == indication.Period);
                foreach (var (zone, value) in indication.Indications ?? new Dictionary<int, IndicationValue>())
                {
                    value.Start = previous?.Indications != null && previous.Indications.TryGetValue(zone, out var before) ? before.End
                        : replaced?.Indications != null && replaced.Indications.TryGetValue(zone, out var initial) ? initial.Start : value.Start;
                    if (value.End < value.Start)
                        throw new ApiError(400, "indication_less_than_previous");
                    value.Consumed = value.End - value.Start;
                }

                indication.AuthorType = CounterIndicationAuthorType.USER;
                indication.Author = new IdNameObject { Id = call.User.Id, Name = World.FullName(call.User) };
                history.RemoveAll(x => x.Period == indication.Period);
                history.Add(indication);
                history.Sort((a, b) => a.Period.CompareTo(b.Period));
                counter.Indication = history.Last();
                return counter;
            });
            server.Map("GET", ApiType.Accrual, CountersApiCommand.AcceptAdminRequest, call =>
            {
                var (counter, _) = FindCounter(call, call.Arg(0));
                counter.Direct = !(counter.Direct ?? false);
                counter.DirectSwitchRequest = false;
                return counter;
            });
            server.Map("POST", ApiType.Accrual, CountersApiCommand.AddCounter, call =>
            {
                var apartment = Own(call, call.Arg(0)).Apartment;
                var counter = call.Read<Counter>() ?? throw new ApiError(400, "bad_request");
                counter.Id = call.World.NewId("counter");
                counter.Owner = CounterOwnerType.USER;
                counter.InitialIndicationPeriod = Month(counter.Indication?.Period ?? DateTime.Today);
                if (counter.Indication != null)
                    counter.Indication.Period = counter.InitialIndicationPeriod;
                (apartment.Counters.Counters ??= new List<Counter>()).Add(counter);
                return counter;
            });
            server.Map("PUT", ApiType.Accrual, CountersApiCommand.EditCounter, call =>
            {
                var edited = call.Read<Counter>() ?? throw new ApiError(400, "bad_request");
                var (counter, apartment) = FindCounter(call, edited.Id);
                edited.Indication ??= counter.Indication;
                apartment.Counters.Counters[apartment.Counters.Counters.IndexOf(counter)] = edited;
                return edited;
            });
            server.Map("DELETE", ApiType.Accrual, CountersApiCommand.DeleteCounter, call =>
            {
                var (counter, apartment) = FindCounter(call, call.Arg(0));
                apartment.Counters.Counters.Remove(counter);
                return null;
            });
        }

        private static (Counter Counter, SeedApartment Apartment) FindCounter(Call call, string counterId)
        {
            foreach (var home in call.World.ApprovedApartments(call.User))
            {
                var counter = home.Apartment.Counters?.Counters?.FirstOrDefault(x => x.Id == counterId);
                if (counter != null)
                    return (counter, home.Apartment);
            }

            throw ApiError.NotFound;
        }

        /// <summary>
        /// Readings are kept by month.
        /// </summary>
        private static DateTime Month(DateTime date) => new DateTime(date.Year, date.Month, 1);

        /// <summary>
        /// The readings of a counter by period, starting from the one the seed gives.
        /// </summary>
        private static List<IndicationInfo> History(Call call, Counter counter)
        {
            var history = call.World.State<List<IndicationInfo>>("counter:" + counter.Id);
            if (history.Count == 0 && counter.Indication != null)
                history.Add(counter.Indication);
            return history;
        }

        #endregion

        #region Money

        private static void RegisterMoney(BackendServer server)
        {
            server.Map("GET", ApiType.Accrual, TarrifsApiCommand.GetApartmentTariff, call =>
                Own(call, call.Arg(0)).Apartment.Tariff ?? throw new ApiError(400, "no_tariff"));
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetBills, call => BillOf(call, call.Arg(0)));
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetBillOperations, call =>
            {
                var apartment = Own(call, call.Arg(1)).Apartment;
                var operations = apartment.Operations.Where(x => !Enum.TryParse(call.Arg(2), out UtilityType type) || x.Amounts.ContainsKey(type));
                return World.Page(operations.OrderByDescending(x => x.Date).Select(x => new BillOperation
                {
                    Id = x.Id, Type = x.Type, DetailsAvailable = true,
                }), call.Int(4, 0), call.Int(5, 20));
            });
            server.Map("POST", ApiType.Accrual, PaymentsApiCommand.PerformPayment, call =>
            {
                var association = Member(call, call.Arg(0));
                var bill = call.Read<Bill>() ?? throw new ApiError(400, "bad_request");
                var apartments = (bill.Apartments ?? new List<BillApartment>()).Where(x => Paid(x) > 0).ToList();
                if (apartments.Count == 0 || apartments.Any(x => call.World.ApprovedApartments(call.User).All(a => a.Apartment.Id != x.Id)))
                    throw new ApiError(400, "payment_amount_invalid");

                string orderId = call.World.NewId("order");
                call.World.State<Dictionary<string, PaymentOrder>>("orders")[orderId] = new PaymentOrder
                {
                    AssociationId = association.Id, Amount = apartments.Sum(Paid), Apartments = apartments.Select(x => x.Id).ToList(),
                };
                // The link opens this server's own page rather than a LiqPay checkout, so the
                // stored order never becomes a payment operation of the flat and the flat's debt
                // stays as it was.
                return new PerformPaymentResponse { Link = $"{call.World.BaseUri}/pay/{orderId}" };
            });
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetPaymentDetails, call =>
            {
                var operation = Operation(call);
                return new PaymentDetails
                {
                    Comment = operation.Comment, Type = operation.Type,
                    BillDetailModels = new List<BillDetails> { new BillDetails { FlowItems = FlowItems(operation.Amounts) } },
                };
            });
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetAccrualDetails, call =>
            {
                var operation = Operation(call);
                var values = operation.Amounts.ToDictionary(x => x.Key.ToString(), x => (Newtonsoft.Json.Linq.JToken)x.Value);
                values["date"] = operation.Date;
                values["total"] = operation.Amounts.Values.Sum();
                return new AccrualDetails { Values = values };
            });
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.PrintPaperReceipt, call =>
            {
                Own(call, call.Arg(0)).Apartment.PrintPaperReceipt = call.Bool(1);
                return new object();
            });
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.PrintPaperReceiptForAll, call =>
            {
                foreach (var home in call.World.ApprovedApartments(call.User).Where(x => x.Association.Id == call.Arg(0)))
                    home.Apartment.PrintPaperReceipt = call.Bool(1);
                return new object();
            });
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetApartmentReceipt, call => Receipt(call, new[] { Own(call, call.Arg(0)) }));
            server.Map("GET", ApiType.Accrual, PaymentsApiCommand.GetAssociationReceipt, call =>
            {
                Member(call, call.Arg(0));
                return Receipt(call, call.World.ApprovedApartments(call.User).Where(x => x.Association.Id == call.Arg(0)));
            });
        }

        /// <summary>
        /// What the app pays for a flat: the amounts of the utilities it chose, or of their flow items.
        /// </summary>
        private static double Paid(BillApartment apartment) =>
            apartment.TypeDetails?.Sum(x => x.FlowItemDetails?.Sum(f => f.Amount) ?? x.Amount) ?? 0;

        private static SeedOperation Operation(Call call) =>
            Own(call, call.Arg(0)).Apartment.Operations.FirstOrDefault(x => x.Id == call.Arg(1)) ?? throw ApiError.NotFound;

        private static List<BillFlowItemDetail> FlowItems(Dictionary<UtilityType, double> amounts) =>
            amounts.Select(x => new BillFlowItemDetail
            {
                Id = x.Key.ToString(), Name = x.Key.ToString(), Amount = x.Value, PaymentSystems = new List<PaymentSystemType> { PaymentSystemType.LIQPAY },
            }).ToList();

        /// <summary>
        /// What a flat owes by utility: its accruals less its payments and refunds.
        /// </summary>
        public static Dictionary<UtilityType, double> Debt(SeedApartment apartment)
        {
            var debt = new Dictionary<UtilityType, double>();
            foreach (SeedOperation operation in apartment.Operations)
            {
                double sign = operation.Type == RentOperationType.PAYMENT || operation.Type == RentOperationType.REFUND ? -1 : 1;
                foreach (var (type, amount) in operation.Amounts)
                    debt[type] = Math.Round(debt.GetValueOrDefault(type) + sign * amount, 2);
            }

            return debt;
        }

        /// <summary>
        /// The bill of the user's flats in the association: what is owed stands negative, as the app reads it.
        /// </summary>
        private static Bill BillOf(Call call, string associationId)
        {
            var association = Member(call, associationId);
            if (!association.Finance)
                throw new ApiError(400, "my_bills_finances_disabled");

            var apartments = call.World.ApprovedApartments(call.User).Where(x => x.Association == association).Select(home =>
            {
                var debt = Debt(home.Apartment);
                return new BillApartment
                {
                    Id = home.Apartment.Id, Name = $"{home.Association.Street}, {home.Building.Number}, {home.Apartment.Number}",
                    Pan = home.Apartment.Pan, Amount = Math.Min(0, -Math.Round(debt.Values.Sum(), 2)), PrintPaperReceipt = home.Apartment.PrintPaperReceipt,
                    TypeDetails = debt.Select(x => new BillTypeDetail
                    {
                        Type = x.Key, Name = x.Key.ToString(), Amount = -x.Value,
                        CountersPresent = home.Apartment.Counters?.Counters?.Any(c => c.Type == x.Key) == true,
                        PaymentSystems = new List<PaymentSystemType> { PaymentSystemType.LIQPAY },
                        FlowItemDetails = FlowItems(new Dictionary<UtilityType, double> { [x.Key] = -x.Value }),
                    }).ToList(),
                };
            }).ToList();
            return new Bill { Apartments = apartments, Total = Math.Round(apartments.Sum(x => x.Amount), 2), ReceiptName = association.Name };
        }

        private static FileReply Receipt(Call call, IEnumerable<(SeedAssociation Association, SeedBuilding Building, SeedApartment Apartment, Membership Membership)> homes)
        {
            var text = new StringBuilder();
            foreach (var home in homes)
            {
                text.AppendLine($"{home.Association.Name}. {home.Association.Street}, {home.Building.Number}, {home.Apartment.Number} ({home.Apartment.Pan})");
                foreach (var (type, amount) in Debt(home.Apartment))
                    text.AppendLine($"  {type}: {amount.ToString("0.00", CultureInfo.InvariantCulture)}");
            }

            return new FileReply(Encoding.UTF8.GetBytes(text.ToString()), "text/plain");
        }

        /// <summary>
        /// The LiqPay page of a payment: the stand-in shows the order, and nothing is ever paid.
        /// </summary>
        public static object PaymentPage(World world, string orderId)
        {
            lock (world)
            {
                var order = world.State<Dictionary<string, PaymentOrder>>("orders").GetValueOrDefault(orderId) ?? throw ApiError.NotFound;
                // Unlike a LiqPay checkout, this page takes no card and sends no callback; it only
                // prints the stored amount and flats with the status not paid.
                return new HtmlReply($"<html><body><h1>LiqPay</h1><p>Order {orderId}: {order.Amount.ToString("0.00", CultureInfo.InvariantCulture)} UAH " +
                                     $"for {string.Join(", ", order.Apartments)}.</p><p>Status: not paid.</p></body></html>");
            }
        }

        #endregion

        #region Finances

        private static void RegisterFinances(BackendServer server)
        {
            server.Map("POST", ApiType.Accounting, FinancesApiCommand.GetCommonReport, call => Finances(call).Finances);
            server.Map("POST", ApiType.Accounting, FinancesApiCommand.GetExpenseReport, call =>
            {
                var items = Finances(call).Expenses;
                return new DetailedReport { Amount = items.Sum(x => x.Amount), Details = items };
            });
            server.Map("POST", ApiType.Accounting, FinancesApiCommand.GetIncomeReport, call =>
            {
                var items = Finances(call).Incomes;
                return new DetailedReport { Amount = items.Sum(x => x.Amount), Details = items };
            });
            server.Map("POST", ApiType.Accounting, FinancesApiCommand.GetExpenseReportByFlowsItems, call => ByFlowItem(call, Finances(call).Expenses));
            server.Map("POST", ApiType.Accounting, FinancesApiCommand.GetIncomeReportByFlowsItems, call => ByFlowItem(call, Finances(call).Incomes));
            server.Map("GET", ApiType.Accounting, FinancesApiCommand.GetDebtorsList, call =>
            {
                var association = Finances(call);
                var debtors = association.Apartments.Where(x => call.Arg(2) == null || x.BuildingId == call.Arg(2))
                   .Select(x => (Apartment: x, Debt: Debt(x))).Where(x => x.Debt.Values.Sum() > 0)
                   .Select(x => new Debtor
                   {
                       ApartmentName = x.Apartment.Number, ApartmentSection = x.Apartment.Section, Debt = Math.Round(x.Debt.Values.Sum(), 2),
                       Debts = x.Debt.Where(d => d.Value > 0).Select(d => new DebtItem { UtilityType = d.Key, Name = d.Key.ToString(), Debt = d.Value }).ToList(),
                   });
                debtors = call.Arg(1) == "APARTMENT" ? debtors.OrderBy(x => x.ApartmentName)
                    : call.Arg(1) == "DEBT_ASC" ? debtors.OrderBy(x => x.Debt) : debtors.OrderByDescending(x => x.Debt);
                return World.Page(debtors, call.Int(3, 0), call.Int(4, 20));
            });
            server.Map("GET", ApiType.Accounting, FinancesApiCommand.GetTransactionDetails, call =>
                Transaction(call)?.Details ?? throw new ApiError(404, "finances_empty"));
            server.Map("GET", ApiType.Accounting, FinancesApiCommand.GetTransactionDetailsByTaxSalary, call =>
                Transaction(call)?.DetailsByTaxSalary ?? throw new ApiError(404, "finances_empty"));
        }

        /// <summary>
        /// The transaction of the user's associations that the call names (its id, and its flow item when given).
        /// </summary>
        private static SeedTransaction Transaction(Call call) =>
            call.World.ApprovedApartments(call.User).Select(x => x.Association).Distinct().SelectMany(x => x.Transactions)
                .FirstOrDefault(x => x.Item.Id == call.Arg(0) && (call.Arg(1) == null || x.FlowItemId == call.Arg(1)));

        private static SeedAssociation Finances(Call call)
        {
            var association = Member(call, call.Arg(0));
            return association.Finance && association.Finances != null ? association : throw new ApiError(400, "finances_empty");
        }

        /// <summary>
        /// The transactions of one flow item that the association keeps, a page of them, and the item's total.
        /// </summary>
        private static object ByFlowItem(Call call, List<DetailReportItem> items)
        {
            var item = items.FirstOrDefault(x => x.FlowItemId == call.Arg(1)) ?? throw ApiError.NotFound;
            var page = World.Page(Finances(call).Transactions.Where(x => x.FlowItemId == item.FlowItemId).Select(x => x.Item), call.Int(3, 0), call.Int(4, 20));
            return new DetailedReportPageableResponse
            {
                Content = page.Content, TotalElements = page.TotalElements, TotalPages = page.TotalPages, Last = page.Last, TotalAmount = item.Amount,
            };
        }

        #endregion
    }
}
