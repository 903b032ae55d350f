/*
 * Drives the signed-in app through the association tab with touch commands on the host's screen,
 * then reads back what is shown. Each fact starts its own host and taps refresh so the association
 * loads, then opens a menu entry by its position. Several facts make the app write to the backend
 * and then check the list that reloads. Shown walks the view tree depth first from the activity
 * thread's screen, skips gone views and everything under them, and yields the views whose resource
 * entry name matches. Texts reads their text, so the results come in on-screen order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The jobs of the association tab and the screens its menu opens, from the start, as the seeded neighbour.
    /// </summary>
    public class CommunityJobsTests
    {
        [Fact]
        public void The_association_tab_shows_the_cards_the_house_information_the_governing_body_and_the_info_desk_and_joins_and_leaves_the_demo()
        {
            // Disposing the host at the end stops the app and the backend and deletes the device
            // folder.
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            screen.Touch("tap refresh");
            // Two cards show, and the second one has no name until the demo is joined.
            Assert.Equal(new[] { "OSBB Sadova 12", "" }, Texts("association_name"));

            screen.Touch("tap association_name");
            Assert.Equal(new[] { "1978", "5" }, Texts("tvCharacteristicValue"));
            screen.Touch("back");
            // Menu entries are picked by position: 1 opens the governing body and 3 the info desk.
            // The other facts use 5 for counters, 4 for the tariff, 0 for tenants, 8 for documents
            // and 2 for neighbours.
            screen.Touch("item association_menu 1");
            Assert.Equal(new[] { "You (Olena Kovalenko)" }, Texts("tvPositionFullName"));
            screen.Touch("back");
            screen.Touch("item association_menu 3");
            Assert.Equal(new[] { "Emergency service", "Board office" }, Texts("tvInfoDeskName"));
            screen.Touch("back");

            // The demo: the backend adds the neighbour to its demo house, and the app reads the cards again.
            screen.Touch("tap activate_demo");
            Assert.Equal(new[] { "OSBB Sadova 12", "Demo housing association" }, Texts("association_name"));
            screen.Touch("item association_cards 1");
            // Removing the demo card asks for confirmation. Button1 is the id of the dialog's
            // positive button.
            screen.Touch("tap remove_card");
            screen.Touch("tap Button1");
            Assert.Equal(new[] { "OSBB Sadova 12", "" }, Texts("association_name"));
            // Once the card is gone, the button to join the demo can be found again.
            Assert.NotNull(screen.Find("activate_demo"));
        }

        [Fact]
        public void A_counter_is_added_to_the_flat_opened_and_its_reading_submitted()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            screen.Touch("tap refresh");
            screen.Touch("item association_menu 5");
            // The flat starts with no counters.
            Assert.Empty(Texts("tvCounterName"));

            screen.Touch("tap btnAddCounter");
            screen.Touch("tap tvResourceType");
            // The first resource type in the list is hot water, which is measured in cubic metres.
            screen.Touch("item rvResourceTypes 0");
            screen.Touch("type etCounterNumber HW-0011");
            screen.Touch("type etZoneValue 10.5");
            Assert.Equal(new[] { "cubic metre" }, Texts("tvUnit"));
            screen.Touch("tap btnSave");
            Assert.Equal(new[] { "Hot water" }, Texts("tvCounterName"));

            screen.Touch("item rvCounters 0");
            // The start value is the one typed when the counter was added.
            Assert.Equal(new[] { "10.5" }, Texts("tvStartValue"));
            screen.Touch("type etCurrentValue 12.75");
            screen.Touch("tap btnSendIndications");
            // This confirms sending the reading in the dialog.
            screen.Touch("tap Button1");
            screen.Touch("back");

            // The list reads the counter again from the backend: the reading it keeps, and what was used since the first one.
            Assert.Equal(new[] { "12.75" }, Texts("etCurrentValue"));
            // 12.75 - 10.5 = 2.25, the amount used since the first reading.
            Assert.Equal(new[] { "Consumed: 2.25 cubic metre" }, Texts("tvConsumed"));
        }

        [Fact]
        public void The_tariff_of_the_flat_lists_its_services_and_opens_one()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("tap refresh");
            host.Screen.Touch("item association_menu 4");
            // Only the ending of the address and the start of the price are fixed here. What comes
            // before the address and after the price is not checked.
            Assert.EndsWith("Sadova street, 12, 1", Texts("tvApartmentTitle").Single());
            Assert.StartsWith("412.5 ", Texts("tvTariffPrice").Single());
            Assert.Equal(new[] { "Maintenance" }, Texts("tvServiceName"));

            host.Screen.Touch("item rvServices 0");
            Assert.Equal(new[] { "House maintenance" }, Texts("tvAssociationServiceDescription"));
            Assert.StartsWith("7.5 ", Texts("tvServicePrice").Single());
        }

        [Fact]
        public void The_flat_lists_its_tenants_and_invites_a_new_one_by_phone_and_name()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            screen.Touch("tap refresh");
            screen.Touch("item association_menu 0");
            Assert.Equal(new[] { "Owner" }, Texts("tvTenantRole"));

            screen.Touch("tap btnAddTenant");
            // The number is typed without the country code, and the list later shows it with +380
            // in front.
            screen.Touch("type etPhoneNumber 671234567");
            screen.Touch("tap status");
            // Entry 1 of the role list is the tenant role, as the reloaded list confirms.
            screen.Touch("item List 1");
            screen.Touch("type layoutLastName Petrenko");
            screen.Touch("type layoutName Ivan");
            screen.Touch("tap btnAddTenant");

            // The list reads the flat's tenants again from the backend: the invited one is among them.
            Assert.Equal(new[] { "Owner", "Tenant" }, Texts("tvTenantRole"));
            // Row 1, after the owner, shows the invited person's name followed by the number in
            // full international form.
            Assert.Equal("Ivan Petrenko, +380671234567", Texts("tvTenantName")[1]);
        }

        [Fact]
        public void A_document_of_the_association_is_downloaded_from_its_category_and_opened()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("tap refresh");
            host.Screen.Touch("item association_menu 8");
            Assert.Equal(new[] { "Statutes", "Reports" }, Texts("tvCategoryName"));

            host.Screen.Touch("item rvDocumentCategories 0");
            Assert.Equal(new[] { "Statute of the association" }, Texts("document_name"));
            host.Screen.Touch("item rvDocuments 0");

            // The file the backend keeps is downloaded and handed to a viewer app.
            var opened = ActivityThread.SentIntents.Last();
            Assert.Equal(Intent.ActionView, opened.Action);
            // The file is named after the document's title, with .pdf added.
            Assert.EndsWith("/Statute of the association.pdf", opened.Data.ToString());
        }

        [Fact]
        public void The_neighbours_of_the_association_are_listed_searched_by_name_and_one_opened()
        {
            using var host = JobHost.SignedIn();
            // These calls use the other users' own tokens, so both of them own flats in the house
            // before the list is read.
            host.AsUser("user-petro", HttpMethod.Get, "Users/AddToApartment/apt-2/OWNER"); // each owns a flat of the house
            host.AsUser("user-iryna", HttpMethod.Get, "Users/AddToApartment/apt-5/OWNER");
            var screen = host.Screen;
            screen.Touch("tap refresh");
            screen.Touch("item association_menu 2");
            Assert.Equal(new[] { "Iryna Bondar", "Petro Shevchenko" }, Texts("tvUserName"));

            // The search waits for the typing to pause, then asks the backend.
            screen.Touch("type etSearch petro");
            // The search only fires after a pause in typing, so Until keeps pumping the main
            // looper for up to ten seconds until a single name remains.
            host.Until(() => Texts("tvUserName").Length == 1);
            Assert.Equal(new[] { "Petro Shevchenko" }, Texts("tvUserName"));

            screen.Touch("item rvNeighbours 0");
            Assert.Equal(new[] { "Petro Shevchenko" }, Texts("name"));
            Assert.Equal(new[] { "+380502223344" }, Texts("contact_value"));
        }

        /// <summary>The shown views with this id name, in the screen's order.</summary>
        private static IEnumerable<View> Shown(string id, View view = null)
        {
            // When no view is given, the walk starts at the root of the screen.
            view ??= ActivityThread.Screen;
            // A gone view and all its children are skipped. Invisible views are still visited.
            if (view.Visibility == ViewStates.Gone) yield break;
            // Views without a positive id are not looked up, because only resource ids have an
            // entry name.
            if (view.Id > 0 && Android.Content.Res.Resources.App.GetResourceEntryName(view.Id) == id) yield return view;
            // A view that is not a group counts as having zero children, so the loop does not run.
            for (var i = 0; i < ((view as ViewGroup)?.ChildCount ?? 0); i++)
                foreach (var child in Shown(id, ((ViewGroup)view).GetChildAt(i))) yield return child;
        }

        /// <summary>
        /// A matched view must be a TextView, or the cast throws. Null text becomes "", so a view
        /// without text still holds its place in the order.
        /// </summary>
        private static string[] Texts(string id) => Shown(id).Select(x => ((TextView)x).Text ?? string.Empty).ToArray();
    }
}
