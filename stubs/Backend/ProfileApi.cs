// A stand-in of the app's backend, written for this project: the user's profile, privacy, transport and
// notification settings, other users' profiles, the notifications list, versions, feedback and push registration.
using System;
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.DTO.Feedback;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.Units.Users.API;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Models;
using VALBETRA.Core.Common.Models;

namespace Backend
{
    internal static class ProfileApi
    {
        public static void Register(BackendServer server)
        {
            server.Map("GET", ApiType.Users, ProfileApiCommand.Profile, call => call.Arg(0) == null ? Json.Copy(call.User.Profile) : OpenProfile(call));
            server.Map("PUT", ApiType.Users, ProfileApiCommand.Profile, UpdateProfile);
            server.Map("DELETE", ApiType.Users, ProfileApiCommand.Profile, call =>
            {
                call.World.RevokeTokens(call.User);
                call.World.Users.Remove(call.User.Id);
                return null;
            });
            server.Map("POST", ApiType.Users, UsersApiCommand.GetUsers, call =>
            {
                var ids = call.Read<GetUsersData>()?.UserIds ?? new List<string>();
                return World.Page(ids.Select(call.World.UserById).Where(x => x != null).Select(x => new User
                {
                    Id = x.Id, FirstName = x.Profile.Firstname, LastName = x.Profile.Lastname, PaternalName = x.Profile.PaternalName,
                    AvatarLink = x.Profile.AvatarLink, Login = x.Phone, Birthday = x.Profile.Birthday, Gender = x.Profile.Gender,
                    RegistrationStatus = VALBETRA.Core.Units.Authorization.Enums.RegistrationStatus.ACTIVE,
                    StatusInApartment = ApartmentStatus.APPROVED, UpdateTime = x.UpdateTime, Line2 = call.World.Line2(x),
                }), 0, Math.Max(ids.Count, 1));
            });

            server.Map("GET", ApiType.Users, PrivacyApiCommand.Privacy, call => PrivacyOf(call.User));
            server.Map("POST", ApiType.Users, PrivacyApiCommand.Privacy, call =>
            {
                foreach (Privacy privacy in call.Read<List<Privacy>>() ?? new List<Privacy>())
                {
                    PrivacyOf(call.User).RemoveAll(x => x.PrivacyType == privacy.PrivacyType);
                    call.User.Privacy.Add(privacy);
                }

                return null;
            });

            server.Map("GET", ApiType.Users, TransportApiCommand.GetAddEditTransport, call => call.User.Transport);
            server.Map("POST", ApiType.Users, TransportApiCommand.GetAddEditTransport, call =>
            {
                var transport = call.Read<Transport>() ?? throw new ApiError(400, "bad_request");
                transport.UserCarId = call.World.NewId("car");
                call.User.Transport.Add(transport);
                return transport;
            });
            server.Map("PUT", ApiType.Users, TransportApiCommand.GetAddEditTransport, call =>
            {
                var transport = call.Read<Transport>() ?? throw new ApiError(400, "bad_request");
                int index = call.User.Transport.FindIndex(x => x.UserCarId == transport.UserCarId);
                call.User.Transport[index < 0 ? throw ApiError.NotFound : index] = transport;
                return null;
            });
            server.Map("DELETE", ApiType.Users, TransportApiCommand.DeleteTransport, call =>
                call.User.Transport.RemoveAll(x => x.UserCarId == call.Arg(0)) == 0 ? throw ApiError.NotFound : null);
            server.Map("POST", ApiType.Users, TransportApiCommand.SearchTransportBrands, call =>
            {
                string query = call.Body?["keyWord"]?.ToString() ?? string.Empty;
                return World.Page(call.World.Seed.TransportBrands.Where(x => x.TransportType.ToString() == call.Arg(0) && Matches(x.Name, query)),
                    call.Int(1, 0), call.Int(2, 20));
            });
            server.Map("POST", ApiType.Users, TransportApiCommand.SearchTransportModels, call =>
            {
                string query = call.Body?["keyWord"]?.ToString() ?? string.Empty;
                var models = call.World.Seed.TransportModels.TryGetValue(call.Arg(0) ?? string.Empty, out var list) ? list : new List<TransportModel>();
                return World.Page(models.Where(x => Matches(x.Name, query)), call.Int(1, 0), call.Int(2, 20));
            });
            server.Map("POST", ApiType.Users, TransportApiCommand.SearchTransportColors, call =>
                World.Page(call.World.Seed.TransportColors.Where(x => Matches(x.Name, call.Body?["name"]?.ToString())), call.Int(0, 0), call.Int(1, 20)));

            server.Map("GET", ApiType.Notifications, NotificationSettingsApiCommand.GetNotificationSettings, call => SettingsOf(call.User));
            server.Map("GET", ApiType.Notifications, NotificationSettingsApiCommand.SetNotificationSettings, call =>
            {
                var settings = SettingsOf(call.User);
                var type = Enum.Parse<NotificationSettingsType>(call.Arg(0) ?? throw new ApiError(400, "bad_request"));
                settings.EnabledTypes.Remove(type);
                if (call.Bool(1))
                    settings.EnabledTypes.Add(type);
                return new object();
            });
            server.Map("GET", ApiType.Notifications, NotificationSettingsApiCommand.SetGlobalNotificationSettings, call =>
            {
                SettingsOf(call.User).GlobalEnabled = call.Bool(0);
                return new object();
            });
            server.Map("PUT", ApiType.Notifications, NotificationSettingsApiCommand.SetDnDSettings, call =>
            {
                SettingsOf(call.User).DoNotDisturb = call.Read<DoNotDisturb>();
                return null;
            });

            server.Map("GET", ApiType.Notifications, NotificationsApiCommand.GetNotifications, call => World.Page(call.User.Notifications, call.Int(0, 0), call.Int(1, 20)));
            server.Map("GET", ApiType.Notifications, NotificationsApiCommand.Notification, call => FindNotification(call));
            server.Map("PUT", ApiType.Notifications, NotificationsApiCommand.Notification, call =>
            {
                var notification = FindNotification(call);
                notification.Status = NotificationStatus.READ;
                call.World.Push(call.User.Id, "NotificationUpdated", notification);
                return null;
            });
            server.Map("DELETE", ApiType.Notifications, NotificationsApiCommand.Notification, call =>
            {
                var notification = FindNotification(call);
                call.User.Notifications.Remove(notification);
                call.World.Push(call.User.Id, "NotificationDeleted", notification);
                return null;
            });
            server.Map("PUT", ApiType.Notifications, NotificationsApiCommand.ReadAllNotifications, call =>
            {
                call.User.Notifications.ForEach(x => x.Status = NotificationStatus.READ);
                return null;
            });
            server.Map("GET", ApiType.Notifications, NotificationsApiCommand.GetVersionHistory, call => call.World.Seed.Versions);
            server.Map("GET", ApiType.Notifications, NotificationsApiCommand.GetVersion, call =>
                call.World.Seed.Versions.FirstOrDefault(x => x.Number == call.Arg(1) || x.VersionName == call.Arg(1)) ??
                call.World.Seed.Versions.LastOrDefault() ?? throw ApiError.NotFound, open: true);
            server.Map("GET", ApiType.Organization, NotificationsApiCommand.GetUserApartmentsApprovalDetails, ApprovalDetails);

            server.Map("POST", ApiType.Notifications, DevicePushApiCommand.RegisterDevice, call =>
            {
                call.World.Console.WriteLine($"[backend] push token of {call.User.Id}: {call.Read<RegisterDeviceData>()?.PushToken}");
                return null;
            });
            server.Map("POST", ApiType.Feedback, FeedbackApiCommand.AddFeedback, call =>
            {
                call.World.Console.WriteLine($"[backend] feedback from {call.User.Id}: {call.Read<AddFeedbackRequestData>()?.MessageText}");
                return null;
            });

            server.Map("GET", ApiType.Users, DemoApiCommand.JoinDemo, JoinDemo);
            server.Map("DELETE", ApiType.Users, DemoApiCommand.LeaveDemo, LeaveDemo);
            server.Map("DELETE", ApiType.Users, DemoApiCommand.HideDemo, call => HideDemo(call));
        }

        /// <summary>
        /// The seed's demo association of the type asked for.
        /// </summary>
        private static SeedAssociation Demo(Call call) =>
            call.World.Seed.Associations.FirstOrDefault(x => x.Demo && x.Type.ToString() == call.Arg(0)) ?? throw new ApiError(400, "demo_unavailable");

        /// <summary>
        /// The user owns the demo association's first flat, as one of its members.
        /// </summary>
        private static object JoinDemo(Call call)
        {
            var apartment = Demo(call).Apartments.First();
            if (call.User.Memberships.All(x => x.ApartmentId != apartment.Id))
            {
                var membership = new Membership { Id = call.World.NewId("ua"), ApartmentId = apartment.Id, Role = RoleInApartment.OWNER, Status = ApartmentStatus.APPROVED };
                call.User.Memberships.Add(membership);
                AssociationsApi.FlatsChanged(call.World, call.User, "ApartmentAdded", AssociationsApi.UserApartmentOf(call.World, call.User, membership));
            }

            return new object();
        }

        private static object LeaveDemo(Call call)
        {
            var demo = Demo(call);
            foreach (Membership membership in call.User.Memberships.Where(x => demo.Apartments.Any(a => a.Id == x.ApartmentId)).ToList())
            {
                call.User.Memberships.Remove(membership);
                AssociationsApi.FlatsChanged(call.World, call.User, "ApartmentRemoved", AssociationsApi.UserApartmentOf(call.World, call.User, membership));
            }

            return null;
        }

        private static object HideDemo(Call call)
        {
            call.User.Profile.ShowDemo = false;
            return null;
        }

        public static bool Matches(string name, string query) =>
            string.IsNullOrWhiteSpace(query) || (name ?? string.Empty).Contains(query.Trim(), StringComparison.OrdinalIgnoreCase);

        private static List<Privacy> PrivacyOf(UserRecord user)
        {
            if (user.Privacy.Count == 0)
                user.Privacy.AddRange(Enum.GetValues<PrivacyType>().Select(x => new Privacy
                {
                    PrivacyType = x, PrivacyValue = PrivacyValue.MY_ASSOCIATION, GroupIds = new List<string>(),
                }));
            return user.Privacy;
        }

        private static NotificationSettings SettingsOf(UserRecord user) =>
            user.NotificationSettings ??= new NotificationSettings
            {
                GlobalEnabled = true, EnabledTypes = Enum.GetValues<NotificationSettingsType>().ToList(),
                DoNotDisturb = new DoNotDisturb(false, TimeSpan.FromHours(22), TimeSpan.FromHours(8), "Europe/Kyiv"),
            };

        private static Notification FindNotification(Call call) =>
            call.User.Notifications.FirstOrDefault(x => x.Id == call.Arg(0)) ?? throw ApiError.NotFound;

        private static object UpdateProfile(Call call)
        {
            var profile = call.Read<Profile>() ?? throw new ApiError(400, "bad_request");
            var own = call.User.Profile;
            own.Firstname = profile.Firstname ?? own.Firstname;
            own.Lastname = profile.Lastname ?? own.Lastname;
            own.PaternalName = profile.PaternalName;
            own.AboutMe = profile.AboutMe;
            own.AvatarLink = profile.AvatarLink;
            own.Birthday = profile.Birthday;
            own.Gender = profile.Gender;
            own.Contacts = profile.Contacts ?? own.Contacts;
            own.Locale = profile.Locale ?? own.Locale;
            call.User.UpdateTime = call.World.Now();
            return null;
        }

        private static bool Hidden(Call call, UserRecord user, PrivacyType type)
        {
            if (user.Id == call.User.Id)
                return false;

            var privacy = PrivacyOf(user).First(x => x.PrivacyType == type);
            return privacy.PrivacyValue == PrivacyValue.ONLY_ME ||
                   (privacy.PrivacyValue != PrivacyValue.MY_GROUPS && !call.World.GroupsOf(user).Overlaps(call.World.GroupsOf(call.User)));
        }

        private static object OpenProfile(Call call)
        {
            var user = call.World.UserById(call.Arg(0)) ?? throw ApiError.NotFound;
            var homes = call.World.ApprovedApartments(user).GroupBy(x => x.Association);
            bool contactsHidden = Hidden(call, user, PrivacyType.CONTACTS);
            bool addressHidden = Hidden(call, user, PrivacyType.ADDRESS);
            bool transportHidden = Hidden(call, user, PrivacyType.CAR);
            var shared = call.World.GroupsOf(call.User);
            return new OpenUserProfile
            {
                About = user.Profile.AboutMe,
                AvatarLink = user.Profile.AvatarLink,
                UserName = call.World.UserName(user),
                Lto = user.UpdateTime,
                ContactsHidden = contactsHidden,
                AssociationsHidden = addressHidden,
                TransportHidden = transportHidden,
                Contacts = contactsHidden ? new List<UserContact>() : (user.Profile.Contacts ?? new List<UserContact>())
                   .Prepend(new UserContact { Type = UserContactType.PHONE, Value = user.Phone }).ToList(),
                Associations = addressHidden ? new List<UserProfileAssociation>() : homes.Select(home => new UserProfileAssociation
                {
                    AssociationId = home.Key.Id, Name = home.Key.Name, LogoLink = home.Key.LogoLink, AssociationType = home.Key.Type,
                    Address = home.Key.Address, Position = user.Position, Neighbour = shared.Contains(home.Key.GroupId),
                    Apartments = home.Select(x => x.Apartment.Number).ToList(),
                    Buildings = home.GroupBy(x => x.Building).Select(b => new UserProfileBuilding
                    {
                        Address = $"{home.Key.Street}, {b.Key.Number}", Apartments = b.Select(x => x.Apartment.Number).ToList(),
                    }).ToList(),
                }).ToList(),
                Transport = transportHidden ? new List<UserProfileTransport>() : user.Transport.Select(x => new UserProfileTransport
                {
                    Brand = x.Brand?.Name, BrandLogoLink = x.Brand?.LogoLink, Model = x.Model?.Name, ColorCode = x.Color?.Code,
                    Number = x.RegistrationNumber, TransportType = x.Brand?.TransportType ?? TransportType.CAR,
                }).ToList(),
            };
        }

        private static object ApprovalDetails(Call call)
        {
            var owner = call.World.Users.Values.FirstOrDefault(x => x.Memberships.Any(m => m.Id == call.Arg(0))) ?? throw ApiError.NotFound;
            var membership = owner.Memberships.First(x => x.Id == call.Arg(0));
            var (association, building, apartment) = call.World.Apartment(membership.ApartmentId);
            bool mayApprove = call.World.ApprovedApartments(call.User).Any(x => x.Apartment.Id == apartment.Id && x.Membership.Role == RoleInApartment.OWNER)
                              || (call.User.Manager && call.World.ApprovedApartments(call.User).Any(x => x.Association.Id == association.Id));
            return new UserApartmentAprovalDetails
            {
                FirstName = owner.Profile.Firstname, LastName = owner.Profile.Lastname, PaternalName = owner.Profile.PaternalName,
                AvatarLink = owner.Profile.AvatarLink, Login = new UserLogin { Number = owner.Phone },
                Text = new VALBETRA.Core.Common.DTO.TextDTO
                {
                    Text = $"{World.FullName(owner)}: {association.Street}, {building.Number}, {apartment.Number} ({membership.Role})",
                    Format = new List<VALBETRA.Core.Common.DTO.TextFormat>(),
                },
                ApproveAllowed = mayApprove && membership.Status == ApartmentStatus.PENDING,
            };
        }
    }
}
