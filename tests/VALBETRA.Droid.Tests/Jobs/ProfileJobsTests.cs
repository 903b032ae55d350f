/*
 * Exercises the profile tab, the settings screens, the application information, the service
 * requests and the adding of an address from a signed-in start. Several tests call host.Restart
 * and then look again, so a passing check shows the value was kept by the backend and not only in
 * the app's memory. The helpers each hold one step: OpenProfileTab taps the fifth bottom bar item,
 * OpenServiceRequests refreshes and opens menu row 9, and Search types a query and then waits out
 * the screen's pause. Checked and Text read view state directly instead of from the printed dump.
 */
using System.Linq;
using Android.App;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// Jobs 26-28, 23 and 30 from the program's start, against the backend's stand-in: the profile tab (the profile, its
    /// settings, the application's information) and, from the associations tab, the service requests and adding an address.
    /// </summary>
    public class ProfileJobsTests
    {
        /// <summary>
        /// The cast fails if the id names a view that is not a compound button. A missing view
        /// fails too, because Find returns null for absent ids.
        /// </summary>
        private static bool Checked(JobHost host, string id) => ((Android.Widget.CompoundButton)host.Screen.Find(id)).Checked;

        /// <summary>The main screen's last tab (the bottom bar's fifth icon).</summary>
        private static void OpenProfileTab(JobHost host) => host.Screen.Touch("item bottomBar 4");

        [Fact]
        public void The_profile_shows_the_user_and_keeps_an_edited_name_and_an_added_car_on_the_server()
        {
            using var host = JobHost.SignedIn();
            OpenProfileTab(host);
            // Comparing tuples checks both values in one assertion, and a failure shows both of
            // them.
            Assert.Equal(("Olena Kovalenko", "+380501112233"), (host.Text("full_name"), host.Text("contact_value")));

            host.Screen.Touch("tap edit_profile");
            host.Screen.Touch("tap change_photo_button");
            // Each permission dialog is answered with its positive button before the picker or
            // camera goes on.
            host.Screen.Touch("tap Button1"); // photos allowed
            host.Screen.Touch("tap take_photo_button");
            host.Screen.Touch("tap Button1"); // the camera allowed
            // The null-coalescing turns a missing photo URL into an empty string, so the check
            // fails instead of throwing.
            Assert.NotEmpty(((VALBETRA.Core.ViewModels.ProfileInformation.MyProfile.EditMainInformationViewModel)JobHost.Shown).PhotoUrl ?? "");
            host.Screen.Touch("type Value Shevchenko"); // the first field: the last name
            host.Screen.Touch("tap save_button");
            // The full name shows the first name before the last name, so the edited last name
            // ends up second.
            Assert.Equal("Olena Shevchenko", host.Text("full_name"));

            host.Screen.Touch("tap transport_button");
            host.Screen.Touch("tap add_transport");
            foreach (var choice in new[] { "transport_brand", "transport_model", "transport_color" })
            {
                host.Screen.Touch("tap " + choice);
                // Each choice takes the first autocomplete suggestion, which gives the brand and
                // model checked after the restart.
                host.Screen.Touch("item autocomplete_list 0");
            }
            host.Screen.Touch("type registration_number AA1234BB");
            host.Screen.Touch("tap save_transport");

            // a new start reads both from the server
            host.Restart();
            OpenProfileTab(host);
            host.Screen.Touch("tap transport_button");
            Assert.Equal(("Olena Shevchenko", "Skoda Fabia", "AA1234BB"),
                (host.Text("full_name"), host.Text("transport_name"), host.Text("transport_number")));
        }

        [Fact]
        public void Notification_and_privacy_settings_are_changed_and_kept_by_the_server()
        {
            using var host = JobHost.SignedIn();
            OpenProfileTab(host);
            host.Screen.Touch("tap notification_settings");
            // The publications switch starts on and is tapped off.
            Assert.True(Checked(host, "publications_notifications"));
            host.Screen.Touch("tap publications_notifications");
            host.Screen.Touch("back");

            host.Screen.Touch("tap privacy_settings");
            Assert.Equal("My house", host.Text("contacts_privacy_value"));
            host.Screen.Touch("tap contacts_privacy_value");
            host.Screen.Touch("tap only_me");
            host.Screen.Touch("back");
            // The new privacy value shows on the privacy screen before it is left.
            Assert.Equal("Only me", host.Text("contacts_privacy_value"));
            host.Screen.Touch("back");

            // each settings screen opens with what the server keeps
            host.Screen.Touch("tap notification_settings");
            Assert.False(Checked(host, "publications_notifications"));
            Assert.True(Checked(host, "messenger_notifications"));
            host.Screen.Touch("back");
            host.Screen.Touch("tap privacy_settings");
            // Only the contacts value changed, and the address value keeps its original setting.
            Assert.Equal(("Only me", "My house"), (host.Text("contacts_privacy_value"), host.Text("address_privacy_value")));
        }

        [Fact]
        public void The_application_information_writes_to_support_lists_the_versions_and_offers_the_newer_one_from_the_store()
        {
            using var host = JobHost.SignedIn();
            OpenProfileTab(host);
            host.Screen.Touch("tap application_info");
            Assert.Equal("1.0.0", host.Text("version_text"));
            host.Screen.Touch("item support_contacts_list 2");
            // The third support contact opens a mailto intent. The null-conditional makes a
            // missing URI fail the equality instead of throwing.
            Assert.Equal("mailto:support@company.example", ActivityThread.SentIntents.Last().Data?.ToString());

            host.Screen.Touch("tap write_to_support_button");
            host.Screen.Touch("type message_text The lift is broken");
            host.Screen.Touch("tap send_button");
            // The result dialog's message view is read, then its positive button closes it.
            Assert.Equal("Feedback sended succesfully", host.Text("Message"));
            host.Screen.Touch("tap Button1");

            host.Screen.Touch("tap versions_history_button");
            host.Screen.Touch("item versions_list 0");
            Assert.Equal(("1.0.0", "The first version"), (host.Text("tv_version_number"), host.Text("version_description")));
            // The first entry in the history is the installed version, which offers no update
            // button.
            Assert.Null(host.Screen.Find("update_button"));
            host.Screen.Touch("back");
            host.Screen.Touch("back");

            // the server knows a newer version than this one: the store opens on its page
            host.Screen.Touch("tap new_version_button");
            Assert.Equal("1.1.0", host.Text("tv_version_number"));
            // The newer version's update button sends a view intent to the store's details page.
            host.Screen.Touch("tap update_button");
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", ActivityThread.SentIntents.Last().Data?.ToString());
        }

        [Fact]
        public void A_service_request_is_added_edited_commented_proceeded_and_filtered_and_the_server_keeps_it()
        {
            using var host = JobHost.SignedIn();
            OpenServiceRequests(host);
            host.Screen.Touch("tap btnAddTask");
            host.Screen.Touch("tap tvSelectedCategory");
            host.Screen.Touch("item rvCategories 0");
            host.Screen.Touch("type etContent The tap drips in the basement");
            host.Screen.Touch("tap btnSave");
            // A new request takes the first category and the typed content.
            Assert.Equal(("Plumbing", "The tap drips in the basement"), (host.Text("tvTaskCategoryName"), host.Text("tvTaskContent")));

            host.Screen.Touch("item rvTasks 0");
            host.Screen.Touch("tap btnActions");
            // The first entry of the actions list edits the request.
            host.Screen.Touch("item List 0"); // edit
            host.Screen.Touch("type etContent The tap drips in the cellar");
            host.Screen.Touch("tap btnSave");
            host.Screen.Touch("tap tvCommentsCount");
            host.Screen.Touch("type etComment The plumber comes on Monday");
            host.Screen.Touch("tap btnSend");
            // The added comment shows in the comment list before the screen is left.
            Assert.Equal("The plumber comes on Monday", host.Text("comment_text"));
            host.Screen.Touch("back");
            host.Screen.Touch("tap btnProceed");
            host.Screen.Touch("tap btnStatusInProgress");
            host.Screen.Touch("tap tvSubscribersCount");
            // The subscribers list shows the user in a short form, the first name and an initial.
            Assert.Equal("Olena K.", host.Text("tvUserName"));

            // a new start reads the request from the server; the filter hides what is in progress
            host.Restart();
            OpenServiceRequests(host);
            // After the restart, the edited content, the in-progress status and the comment count
            // are all read from the server.
            Assert.Equal(("The tap drips in the cellar", "IN_PROGRESS", "Comments count: 2"),
                (host.Text("tvTaskContent"), host.Text("tvTaskStatus"), host.Text("tvTaskCommentsCount")));
            host.Screen.Touch("tap btnFilter");
            host.Screen.Touch("tap cbShowInProgress");
            host.Screen.Touch("tap btnSaveFilter");
            // Unticking the in-progress filter hides the only request, so no content view is left.
            Assert.Null(host.Screen.Find("tvTaskContent"));
        }

        /// <summary>The service requests of the neighbour's association: the tab's list is refreshed, then its menu's tenth item.</summary>
        private static void OpenServiceRequests(JobHost host)
        {
            host.Screen.Touch("tap refresh");
            // The ninth menu row (index 9) opens the service requests.
            host.Screen.Touch("item association_menu 9");
        }

        [Fact]
        public void An_address_is_found_its_apartment_requested_an_unknown_one_asked_for_and_a_link_opens_its_association()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("tap add_apartment");
            // The location is read from a process environment variable, so it has to be set before
            // the geolocation search asks for it.
            System.Environment.SetEnvironmentVariable("VALBETRA_LOCATION", "50.4502,30.5236"); // by the seeded house
            host.Screen.Touch("tap btnSearchByGeolocation");
            host.Screen.Touch("tap Button1"); // the location allowed
            // The geolocation search resolves the given coordinates to the seeded house's address.
            Assert.Equal("Sadova street 12, Kyiv", host.Text("tvAddress"));
            host.Screen.Touch("back");
            Search(host, "Sadova");
            Assert.Equal("OSBB Sadova 12", host.Text("association_name"));
            host.Screen.Touch("item rvAddresses 0");
            // The second apartment row (index 1) reads "2". The helper handles rows that are
            // either a text view or a group holding one.
            Assert.Equal("2", Text((Android.Views.ViewGroup)host.Screen.Find("rvApartments"), 1));
            host.Screen.Touch("item rvApartments 1");
            // The third option of the role list (index 2) is picked for the requested flat.
            host.Screen.Touch("item List 2"); // the owner
            host.Screen.Touch("back");

            // the association's flats, as the server now keeps them, hold the requested one
            host.Screen.Touch("item association_menu 0");
            // The association's flat list now includes flat 2, as read back from the server.
            Assert.Equal("2", Text((Android.Views.ViewGroup)host.Screen.Find("List"), 1));
            host.Screen.Touch("back");

            host.Screen.Touch("tap add_apartment");
            Search(host, "Lypova 5");
            // An unknown street finds no association, which opens the not-found path.
            Assert.Null(host.Screen.Find("association_name"));
            host.Screen.Touch("tap btnNotFoundAddress");
            host.Screen.Touch("type etAddress Kyiv, Lypova street 5");
            host.Screen.Touch("tap btnApply");
            // Applying a typed address leads to the address autocomplete activity.
            Assert.Equal("GoogleAutocompleteActivity", ActivityThread.TopActivity.GetType().Name);
            host.Screen.Touch("back");

            // a link to the association opened on the device
            host.Screen.Touch("open https://deeplinks.example/?associationId=assoc-1");
            Assert.Equal("OSBB Sadova 12", host.Text("tvAssociationName"));
            host.Screen.Touch("tap btnAgree");
            // Agreeing moves on to choosing an apartment.
            Assert.Equal("SelectApartmentActivity", ActivityThread.TopActivity.GetType().Name);
        }

        /// <summary>Types a search and waits out the screen's pause before it searches.</summary>
        private static void Search(JobHost host, string query)
        {
            host.Screen.Touch("type etSearch " + query);
            // The 600 ms sleep outlasts the screen's pause before searching, and Pump then runs
            // the queued work so the results show.
            System.Threading.Thread.Sleep(600);
            host.Screen.Pump();
        }

        private static string Text(Android.Views.ViewGroup list, int row) =>
            ((Android.Widget.TextView)(list.GetChildAt(row) is Android.Views.ViewGroup g ? g.GetChildAt(0) : list.GetChildAt(row))).Text;
    }
}
