/*
 * Checks the user services and screens on a host with a fresh database: fetching profiles into the
 * local cache, creating users met in conversations, the user profile screen and the main screen's
 * badges. A users API double answers from a list the test can change between calls and records the
 * ids it was asked for.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.Users.API.Interfaces;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Models;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using Xunit;

namespace VALBETRA.Core.Tests.SignIn
{
    [Collection(SignInHost.Collection)]
    public class UsersTests
    {
        /// <summary>
        /// The backend's users API, serving the given users
        /// </summary>
        private static IUsersApiService Backend(List<string> asked, params User[] users) => Backend(asked, users.ToList());

        /// <summary>
        /// The served list is read at each call, so replacing its items changes later answers;
        /// GetUsers returns only users whose ids were asked, and GetUserProfile answers the same
        /// profile whatever the id.
        /// </summary>
        private static IUsersApiService Backend(List<string> asked, List<User> users) => Double<IUsersApiService>.With(
            ("GetUsers", args =>
            {
                var ids = (List<string>)args[0];
                // Every requested id is logged, so a test can see which users had to be fetched.
                asked.AddRange(ids);
                return Task.FromResult(TryApiResult.Create(true, new PageableResponse<User> { Content = users.Where(x => ids.Contains(x.Id)).ToList() }));
            }),
            ("GetUserProfile", args => Task.FromResult(TryApiResult.Create(true, new OpenUserProfile
            {
                About = "Chairman",
                AvatarLink = "https://example.org/ivan.jpg",
                UserName = new UserName { FirstName = "Ivan", LastName = "Franko" },
                ContactsHidden = true
            }))));

        /// <summary>
        /// Only UpdateTime and the last name change between versions, so the tests below can tell
        /// which copy the cache holds.
        /// </summary>
        private static User Ivan(long updateTime, string lastName = "Petrenko") =>
            new User { Id = "ivan", FirstName = "Ivan", LastName = lastName, UpdateTime = updateTime };

        [Fact]
        public async Task Profiles_fetched_from_the_server_are_kept_and_only_a_newer_one_replaces_them()
        {
            SignInHost.StartWithDatabase();
            var served = new List<User> { Ivan(10) };
            SignInHost.Use(Backend(new List<string>(), served));
            var fetch = Mvx.IoCProvider.Resolve<IUserFetchService>();
            var cache = Mvx.IoCProvider.Resolve<IUsersCacheService>();

            Assert.True((await fetch.FetchProfilesAsync(new List<string> { "ivan" })).OperationSucceeded);
            Assert.Equal("Petrenko", (await cache.GetUser("ivan")).LastName);

            // An older copy, time 5 against the stored 10, leaves the cache unchanged; the newer
            // one at 20 replaces it.
            served[0] = Ivan(5, "Older");
            await fetch.FetchProfilesAsync(new List<string> { "ivan" });
            Assert.Equal("Petrenko", (await cache.GetUser("ivan")).LastName);

            served[0] = Ivan(20, "Newer");
            await fetch.FetchProfilesAsync(new List<string> { "ivan" });
            Assert.Equal("Newer", (await cache.GetUser("ivan")).LastName);
        }

        [Fact]
        public async Task Interlocutors_missing_locally_are_loaded_and_offered_for_a_new_group()
        {
            SignInHost.StartWithDatabase();
            var asked = new List<string>();
            SignInHost.Use(Backend(asked, Ivan(1), new User { Id = "olha", FirstName = "Olha", LastName = "Kobylianska" }));
            var creator = Mvx.IoCProvider.Resolve<IUserCreatorService>();
            // The second user is created locally first, so only the other interlocutor has to be
            // fetched, as the asked list shows.
            await creator.CreateUserIfNotExists(new UserProfileViewModelParameter { Id = "olha", FirstName = "Olha" });

            await creator.CreateUsersIfNotExists(new List<GetConversationResponseData>
            {
                new GetConversationResponseData { ConversationId = "c1", Type = ConversationType.PERSONAL, InterlocutorId = "ivan" },
                new GetConversationResponseData { ConversationId = "c2", Type = ConversationType.PERSONAL, InterlocutorId = "olha" }
            });
            Assert.Equal(new[] { "ivan" }, asked);

            // A personal conversation with the fetched user and a custom group conversation are
            // saved; the second personal conversation from the server data is not.
            using (var context = Mvx.IoCProvider.Resolve<IDataContextService>().CreateContext())
            {
                context.Conversations.Add(new ConversationEntity { ConversationId = "c1", Type = ConversationType.PERSONAL, InterlocutorId = "ivan" });
                context.Conversations.Add(new ConversationEntity { ConversationId = "g1", Type = ConversationType.CUSTOM });
                await context.SaveChangesAsync();
            }

            // Only the interlocutor of the saved personal conversation is offered, not the other
            // locally stored user.
            var offered = await Mvx.IoCProvider.Resolve<IUsersCacheService>().GetUsersForGroupCreation();
            Assert.Equal(new[] { "ivan" }, offered.Select(x => x.Id));
        }

        [Fact]
        public async Task A_user_profile_shows_the_server_profile_and_stores_the_user()
        {
            var host = SignInHost.StartWithDatabase();
            SignInHost.Use(Backend(new List<string>()));
            // The navigation parameter carries the local name; the server profile's name later
            // replaces it.
            await host.Navigation.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(
                new UserProfileViewModelParameter { Id = "ivan", FirstName = "Ivan", LastName = "Petrenko" }));
            var profile = await host.WaitShown<UserViewModel>();

            // The profile loads asynchronously, so its About text marks the server answer as
            // shown.
            await host.WaitUntil(() => profile.About == "Chairman");
            Assert.Equal("Ivan Franko", profile.FullName);
            // The server's ContactsHidden flag shows as Hidden visibility.
            Assert.Equal(ProfileInformationVisibility.Hidden, profile.ContactsVisibility);
            // The cache now holds the server's last name, not the one from the parameter.
            Assert.Equal("Franko", (await Mvx.IoCProvider.Resolve<IUsersCacheService>().GetUser("ivan")).LastName);

            // The single photo opens full screen with the profile's avatar link.
            profile.OpenSinglePhotoCommand.Execute(null);
            var photo = await host.WaitShown<FullScreenPhotoViewModel>();
            Assert.Equal("https://example.org/ivan.jpg", photo.ImageUrl);
        }

        [Fact]
        public async Task The_main_screen_badges_follow_unread_messages_and_new_notifications()
        {
            var host = SignInHost.StartWithDatabase();
            // Set before the main screen opens, so the first badge state comes from storage.
            Mvx.IoCProvider.Resolve<INotificationStorageService>().HasNewNotifications = true;
            // no one is signed in here: the main screen's profile request would end the session
            SignInHost.Use(Double<Units.ProfileInformation.Interfaces.IProfileService>.With());
            await host.Navigation.Navigate<MainViewModel>();
            var main = await host.WaitShown<MainViewModel>();
            Assert.True(main.HasNewNotifications);

            var hub = Mvx.IoCProvider.Resolve<IInternalNotificationHubService>();
            // Hub updates reach the main screen without waiting: three unread messages and the
            // notification flag cleared.
            hub.OnMessageCountChanged(3);
            hub.UnreadNotificationsChanged(false);

            Assert.Equal(3, main.UnreadMessageCount);
            Assert.False(main.HasNewNotifications);
        }
    }
}
