using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Start;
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
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            screen.Touch("tap refresh");
            Assert.Equal(new[] { "OSBB Sadova 12", "" }, Texts("association_name"));

            screen.Touch("tap association_name");
            Assert.Equal(new[] { "1978", "5" }, Texts("tvCharacteristicValue"));
            screen.Touch("back");
            screen.Touch("item association_menu 1");
            Assert.Equal(new[] { "Olena Kovalenko" }, Texts("tvPositionFullName"));
            screen.Touch("back");
            screen.Touch("item association_menu 3");
            Assert.Equal(new[] { "Emergency service", "Board office" }, Texts("tvInfoDeskName"));
            screen.Touch("back");

            // The demo: the backend adds the neighbour to its demo house, and the app reads the cards again.
            screen.Touch("tap activate_demo");
            Assert.Equal(new[] { "OSBB Sadova 12", "Demo housing association" }, Texts("association_name"));
            ((ViewPager)screen.Find("association_cards")).CurrentItem = 1;
            Shown("remove_card").Last().PerformClick();
            screen.Pump();
            screen.Touch("tap Button1");
            Assert.Equal(new[] { "OSBB Sadova 12", "" }, Texts("association_name"));
            Assert.NotNull(screen.Find("activate_demo"));
        }

        /// <summary>The shown views with this id name, in the screen's order.</summary>
        private static IEnumerable<View> Shown(string id, View view = null)
        {
            view ??= ActivityThread.Screen;
            if (view.Visibility == ViewStates.Gone) yield break;
            if (view.Id > 0 && Android.Content.Res.Resources.App.GetResourceEntryName(view.Id) == id) yield return view;
            for (var i = 0; i < ((view as ViewGroup)?.ChildCount ?? 0); i++)
                foreach (var child in Shown(id, ((ViewGroup)view).GetChildAt(i))) yield return child;
        }

        private static string[] Texts(string id) => Shown(id).Select(x => ((TextView)x).Text ?? string.Empty).ToArray();
    }
}
