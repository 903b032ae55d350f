/*
 * Tests the notifications unit against ProfileHost: the storage's unread mark, the list's ordering
 * and read handling, the socket message handlers, the owner-notification and menu screens, and the
 * action screen for tenant applications. Each test starts a fresh host, registers canned backend
 * answers by url fragment, navigates to a screen and then polls host.Calls and the screen's state,
 * because loading and saving run asynchronously. A url with no answer gets a failed result from
 * the host, and that is how a server refusal is simulated. Page builds the JSON shape that list
 * requests are answered with.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers.Notifications;
using VALBETRA.Core.Handlers.User;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Notifications;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    [Collection(ProfileCollection.Name)]
    public class NotificationsTests
    {
        /// <summary>
        /// Builds one page of notifications in the backend's shape; each item is unread, of the
        /// system info type and uses its id as its text, so the id alone identifies an item in
        /// assertions.
        /// </summary>
        private static object Page(params (string Id, long Time)[] items) => new
        {
            content = items.Select(x => new { id = x.Id, unixTime = x.Time, status = "UNREAD", type = "SYSTEM_INFO", text = new { text = x.Id } })
        };

        [Fact]
        public void Only_notifications_newer_than_the_kept_ones_raise_the_unread_mark()
        {
            // Start gives a fresh container, so the storage service begins with nothing kept from
            // another test.
            ProfileHost.Start();
            var storage = ProfileHost.Resolve<INotificationStorageService>();

            // From a fresh storage, a notification at time 100 is expected to raise the mark.
            storage.Notifications = new List<Notification> { new Notification { Id = "a", UnixTime = 100 } };
            Assert.True(storage.HasNewNotifications);

            // The mark is cleared by hand; a list at time 90 is older than the 100 kept before and
            // must leave the mark down, while 120 is newer and raises it again.
            storage.HasNewNotifications = false;
            storage.Notifications = new List<Notification> { new Notification { Id = "b", UnixTime = 90 } };
            Assert.False(storage.HasNewNotifications);

            storage.Notifications = new List<Notification> { new Notification { Id = "c", UnixTime = 120 } };
            Assert.True(storage.HasNewNotifications);
        }

        [Fact]
        public async Task The_list_shows_the_newest_first_and_a_read_that_the_server_refuses_turns_unread_again()
        {
            var host = ProfileHost.Start();
            // The server sends the older item first; the list must show the newest first.
            host.Answer("GetNotifications", Page(("old", 100), ("new", 200)));

            await host.Navigation.Navigate<NotificationsListViewModel>();
            var list = await host.WaitShown<NotificationsListViewModel>();
            // Reload is awaited so that the assertion sees the loaded items.
            await list.ReloadCommand.ExecuteAsync();
            Assert.Equal(new[] { "new", "old" }, list.ManagedItemsSource.Select(x => x.Id));

            var old = list.ManagedItemsSource.Last();
            // No answer matches the read request for this item yet, so the host fails the put.
            list.SelectionChangedCommand.Execute(old);
            // Waits until the put to the item's url has been made, then expects the status to fall
            // back to UNREAD.
            await host.Until(() => host.Calls.Any(x => x.Method == "TryPutAsync" && x.Url.EndsWith("/old")));
            await host.Until(() => old.Status == NotificationStatus.UNREAD);

            // The read request is now answered, so a second selection must leave the item READ.
            host.Answer("Notification/old", new { });
            list.SelectionChangedCommand.Execute(old);
            await host.Until(() => old.Status == NotificationStatus.READ);
        }

        [Fact]
        public async Task Socket_notices_drop_a_deleted_notification_and_reload_the_apartments()
        {
            var host = ProfileHost.Start();
            var deleted = false;
            // The answer is a function evaluated for each request, so once the flag is set every
            // later load gets the page without a.
            host.Answer("GetNotifications", (System.Func<object, object>)(_ => deleted ? Page(("b", 200)) : Page(("a", 100), ("b", 200))));
            await host.Navigation.Navigate<NotificationsListViewModel>();
            var list = await host.WaitShown<NotificationsListViewModel>();
            await list.ReloadCommand.ExecuteAsync();
            var refreshed = 0;
            // Counts the refresh events that the apartment handler is expected to raise on the hub
            // service.
            ProfileHost.Resolve<INotificationHubService>().OnRefreshApartments += (_, _) => refreshed++;

            // The server's answer is switched before the handlers run, so whatever the list loads
            // afterwards no longer contains a.
            deleted = true;
            // The handlers are built directly and given socket payloads: the deletion notice
            // carries the notification id, and the apartment notice carries no data.
            await new NotificationDeletedHandler().HandleMessageAsync(
                new SocketResponseData { Data = JToken.FromObject(new { id = "a" }) });
            await new ApartmentAddedHandler().HandleMessageAsync(new SocketResponseData());

            // Both effects are awaited together: only b remains and exactly one refresh event was
            // raised.
            await host.Until(() => list.ManagedItemsSource.Select(x => x.Id).SequenceEqual(new[] { "b" }) && refreshed == 1);
        }

        [Fact]
        public async Task The_menu_deletes_a_notification_and_an_owner_notification_is_loaded_and_read()
        {
            var host = ProfileHost.Start();
            // Answers the single-notification url with an owner notification; the unixTime of 5
            // must reach the screen as a long.
            host.Answer("Notification/n1", new { id = "n1", unixTime = 5, ownerNotification = new { text = "Water is off" } });

            await host.Navigation.Navigate<OwnerNotificationViewModel, ViewModelParameter>(
                new ViewModelParameter(new OwnerNotificationViewModelParameter { NotificationId = "n1" }));
            var owner = await host.WaitShown<OwnerNotificationViewModel>();
            Assert.Equal(("Water is off", 5L), (owner.Notification.Text, owner.UnixTime));
            // Opening the owner notification is expected to mark it read with a put to the same
            // url, which this answer also covers.
            Assert.Contains(host.Calls, x => x.Method == "TryPutAsync" && x.Url.EndsWith("/n1"));

            await host.Navigation.Navigate<NotificationMenuViewModel, ViewModelParameter>(
                new ViewModelParameter(new NotificationPOCO(new Notification { Id = "n1", Status = NotificationStatus.READ })));
            var menu = await host.WaitShown<NotificationMenuViewModel>();
            Assert.False(menu.CanRead);
            await menu.DeleteCommand.ExecuteAsync();
            // The delete goes to the same url and is answered, because that fragment is still
            // registered; only the fact that the call was made is checked.
            await host.Until(() => host.Calls.Any(x => x.Method == "TryDeleteAsync" && x.Url.EndsWith("/n1")));
        }

        [Fact]
        public async Task Accepting_an_application_approves_the_tenant_then_refreshes_the_notification()
        {
            var host = ProfileHost.Start();
            // The fragment contains the user apartment id and the approval flag, so only an
            // approving call for ua1 is answered.
            host.Answer("ApproveUser/ua1/True", new { });
            await host.Navigation.Navigate<NotificationActionViewModel, ViewModelParameter>(new ViewModelParameter(new NotificationActionParameter
            {
                NotificationId = "n1",
                UserApartmentId = "ua1",
                Action = ActionEnum.AddToApartment,
                UserApartmentAprovalDetails = new UserApartmentAprovalDetails { FirstName = "Ann", LastName = "Lee", ApproveAllowed = true }
            }));
            var action = await host.WaitShown<NotificationActionViewModel>();
            // The full name is expected to join the first and last names with one space.
            Assert.Equal("Ann Lee", action.FullName);

            await action.AcceptCommand.ExecuteAsync();
            // After approving, the screen is expected to request the notification again by its id.
            Assert.Contains(host.Calls, x => x.Url.EndsWith("Notification/n1"));
        }
    }
}
