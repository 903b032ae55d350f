/*
 * End-to-end sign-in tests that drive the app's screens by touch commands through JobHost. Each
 * test builds its own host, either from a first start or already signed in, and disposes it at the
 * end. The helpers AtPhone, LogOut and OpenSecretSettings replay the tap sequences that several
 * tests share. Assertions check the shown view model, on-screen texts and backend state, and a
 * Restart between steps checks what survives a new start.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using VALBETRA.Core.Settings.Exceptions;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Core.ViewModels.SearchAddress;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// Signing in and out from the start: by SMS code, by IVR call, by password, registering, the main tabs and the
    /// secret settings, through the screens against the backend's stand-in.
    /// </summary>
    public class SignInJobsTests
    {
        /// <summary>
        /// A full number with its prefix, for a user the backend does not know, so its sign-in
        /// leads to the SMS code and registration rather than a password.
        /// </summary>
        private const string NewPhone = "+380507654321";

        /// <summary>From the start to the sign-in screen, the phone number given (after picking the country from the backend's list, if asked).</summary>
        private static JobHost AtPhone(string phone, bool pickCountry = false)
        {
            var host = JobHost.FirstStart();
            host.Screen.Touch("tap open_authorization");
            if (pickCountry)
            {
                host.Screen.Touch("tap country_code");
                host.Screen.Touch("item countries 0");
            }
            host.Screen.Touch("type phone_number " + phone);
            host.Screen.Touch("tap login_button");
            return host;
        }

        /// <summary>
        /// Goes from the profile tab through edit profile to logout, then taps Button1, the
        /// positive button of the confirmation dialog; the test that types a phone number straight
        /// after relies on this ending on the sign-in screen.
        /// </summary>
        private static void LogOut(JobHost host)
        {
            host.Screen.Touch("item bottomBar 4");
            host.Screen.Touch("tap edit_profile");
            host.Screen.Touch("tap logout_button");
            host.Screen.Touch("tap Button1");
        }

        /// <summary>The profile tab's application information; ten taps more on the version open the secret settings.</summary>
        private static void OpenSecretSettings(JobHost host)
        {
            host.Screen.Touch("item bottomBar 4");
            host.Screen.Touch("tap application_info");
            // The loop runs for tap = 0 through 10, which is eleven taps on version_text.
            for (var tap = 0; tap <= 10; tap++)
                host.Screen.Touch("tap version_text");
        }

        [Fact]
        public void A_new_phone_is_confirmed_by_the_sms_code_the_backend_sends()
        {
            // Substring(4) drops "+380" from NewPhone and types "507654321"; the next assertions
            // expect the full number back, so the country picked from item 0 must supply the
            // dropped prefix.
            using var host = AtPhone(NewPhone.Substring(4), pickCountry: true);
            Assert.IsType<CheckSmsCodeViewModel>(JobHost.Shown);
            Assert.Equal(NewPhone, host.Text("phone_number"));

            // A code that was not sent keeps the app on the code screen, and the next tap then
            // types the code the backend last recorded for the full number.
            host.Screen.Touch("type code 0000");
            Assert.IsType<CheckSmsCodeViewModel>(JobHost.Shown);
            host.Screen.Touch("type code " + host.Backend.LastCode(NewPhone));

            Assert.IsType<RegistrationViewModel>(JobHost.Shown);
            Assert.Equal(NewPhone, host.Text("phone_number"));
        }

        [Fact]
        public void A_known_user_signs_in_by_the_ivr_call_the_backend_makes()
        {
            using var host = AtPhone(JobHost.NeighbourPhone);
            Assert.IsType<InputPasswordViewModel>(JobHost.Shown);

            host.Screen.Touch("tap forgot_password_button");
            // the backend's call is answered a moment later, and its status comes over the sign-in socket while the
            // screen waits for a line: the app signs in with it, and a line meant for the main screen that fails
            // still lets the main screen show
            Assert.True(SpinWait.SpinUntil(() => { lock (host.Backend.World) return !host.Backend.World.Calls.ContainsKey("+380" + JobHost.NeighbourPhone); }, 10000));
            Assert.Throws<System.ArgumentException>(() => host.Screen.Touch("item bottomBar 4"));
            // The throw from the tab tap does not undo the sign-in: the main screen is still the
            // one shown.
            Assert.IsType<MainViewModel>(JobHost.Shown);

            // The signed-in state is kept across a new start.
            host.Restart();
            Assert.IsType<MainViewModel>(JobHost.Shown);
        }

        [Fact]
        public void A_critical_version_newer_than_the_app_stops_the_sign_in_at_the_version_screen()
        {
            using var host = AtPhone(JobHost.NeighbourPhone);
            // The critical version is seeded after the phone step but before the password login,
            // so that login is what meets it.
            host.Backend.World.Seed.Versions.Add(new VALBETRA.Core.Units.Notifications.Models.Version
            {
                Id = "ver-9", Name = "VALBETRA", VersionName = "9.0.0", Number = "9.0.0", Priority = VersionPriority.CRITICAL,
            });
            host.Screen.Touch("type password " + JobHost.NeighbourPassword);
            host.Screen.Touch("tap login_button");
            Assert.IsType<VersionViewModel>(JobHost.Shown);
            Assert.Equal("9.0.0", host.Text("tv_version_number"));
        }

        [Fact]
        public void A_user_changes_the_password_resets_it_by_sms_code_and_signs_in_with_the_new_one_only()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("item bottomBar 4");
            host.Screen.Touch("tap change_password");
            host.Screen.Touch("type old_password " + JobHost.NeighbourPassword);
            host.Screen.Touch("type new_password secret2");
            host.Screen.Touch("type confirm_password secret2");
            host.Screen.Touch("tap done_button");
            Assert.Equal("Password changed", host.Text("Message"));
            // Dismisses the confirmation; the second change starts again from the profile tab's
            // change_password.
            host.Screen.Touch("tap Button1");

            host.Screen.Touch("tap change_password");
            host.Screen.Touch("tap forgot_password_button");
            // Accepting this dialog makes the backend send a code to the full number, which the
            // next line reads back.
            host.Screen.Touch("tap Button1");
            host.Screen.Touch("type code " + host.Backend.LastCode("+380" + JobHost.NeighbourPhone));
            host.Screen.Touch("type new_password secret3");
            host.Screen.Touch("type confirm_password secret3");
            host.Screen.Touch("tap done_button");
            Assert.Equal("Password changed", host.Text("Message"));
            host.Screen.Touch("tap Button1");
            // Leaves the change-password screen before LogOut goes to the profile tab.
            host.Screen.Touch("back");

            LogOut(host);
            host.Screen.Touch("type phone_number " + JobHost.NeighbourPhone);
            host.Screen.Touch("tap login_button");
            host.Screen.Touch("type password secret2");
            host.Screen.Touch("tap login_button");
            // The first new password no longer works once the reset by code has replaced it, and
            // only the last one signs in.
            Assert.Equal("Wrong password", host.Text("error_text"));
            host.Screen.Touch("type password secret3");
            host.Screen.Touch("tap login_button");
            Assert.IsType<MainViewModel>(JobHost.Shown);
        }

        [Fact]
        public void A_new_user_reads_the_privacy_policy_registers_with_a_name_and_password_and_the_backend_keeps_them()
        {
            using var host = JobHost.FirstStart();
            host.Screen.Touch("tap open_authorization");
            host.Screen.Touch("tap login_privacy_text_view");
            Assert.Equal("https://valbetra.example/privacy", host.Text("privacy_policy_link"));
            // Returns from the privacy screen to the sign-in screen, so the phone can be typed
            // there.
            host.Screen.Touch("back");

            host.Screen.Touch("type phone_number " + NewPhone.Substring(4));
            host.Screen.Touch("tap login_button");
            host.Screen.Touch("type code " + host.Backend.LastCode(NewPhone));
            host.Screen.Touch("type last_name Shevchenko");
            host.Screen.Touch("type first_name Taras");
            host.Screen.Touch("type password secret1");
            // A confirmation that differs from the password makes register show the error instead
            // of going on.
            host.Screen.Touch("type password_confirm secret2");
            host.Screen.Touch("tap register");
            Assert.Equal("Passwords are different", host.Text("password_confirm_error"));
            host.Screen.Touch("type password_confirm secret1");
            host.Screen.Touch("tap register");
            // a user with no flat yet looks for their house first
            Assert.IsType<GoogleAutocompleteViewModel>(JobHost.Shown);

            // After a new start the profile reads the name from the backend and shows the first
            // name, then the last name.
            host.Restart();
            host.Screen.Touch("item bottomBar 4");
            Assert.Equal("Taras Shevchenko", host.Text("full_name"));
        }

        [Fact]
        public void Each_tab_of_the_main_screen_shows_its_page_and_logging_out_leads_back_to_the_sign_in()
        {
            using var host = JobHost.SignedIn();
            // pages holds titles for tabs 0 to 3 only, and icons holds one icon per tab, 0 to 4;
            // tab 0 is visited last, so every tab is reached from another one.
            var pages = new[] { "Association", "Messenger", "Events", "Notifications list screen" };
            var icons = new[] { Resource.Drawable.ic_tab_bar_associations_selected, Resource.Drawable.ic_tab_bar_messages_selected,
                Resource.Drawable.ic_tab_bar_news_selected, Resource.Drawable.ic_tab_bar_notifications_selected, Resource.Drawable.ic_tab_bar_profile_selected };
            foreach (var tab in new[] { 1, 2, 3, 4, 0 })
            {
                host.Screen.Touch("item bottomBar " + tab);
                // the tab tapped shows the icon of its page
                var tabView = (FrameLayout)((LinearLayout)host.Screen.Find("bottomBar")).GetChildAt(tab);
                Assert.Equal(icons[tab], ((ImageView)tabView.GetChildAt(0)).Drawable.ResourceId);
                var pager = (ViewPager)host.Screen.Find("viewPager");
                if (tab == MainViewModel.ProfileFragment)
                {
                    // The profile page is not hosted in the pager, so Find returns null and only a
                    // profile control is looked for.
                    Assert.Null(pager);
                    Assert.NotNull(host.Screen.Find("change_password"));
                    continue;
                }
                Assert.Equal(tab, pager.CurrentItem);
                // The pager child at the tab's index is taken as that tab's page, and its toolbar
                // title must match pages.
                Assert.Equal(pages[tab], pager.GetChildAt(tab).FindViewById<Toolbar>(Resource.Id.toolbar).Title);
            }

            LogOut(host);
            Assert.IsType<AuthorizationViewModel>(JobHost.Shown);
            host.Restart();
            // The signed-out state is kept across a new start.
            Assert.IsType<AuthorizationViewModel>(JobHost.Shown);
        }

        [Fact]
        public void The_secret_settings_copy_the_user_id_and_keep_the_server_environment_chosen_for_the_next_start()
        {
            using var host = JobHost.SignedIn();
            OpenSecretSettings(host);
            Assert.Equal("Production", host.Text("current_environment"));
            host.Screen.Touch("tap user_id");
            var clipboard = (ClipboardManager)Application.Context.GetSystemService(Context.ClipboardService);
            // Tapping user_id puts the signed-in user's id on the system clipboard and shows a
            // toast, which ActivityThread.Toasts records.
            Assert.Equal("user-neighbour", clipboard.PrimaryClip.Text);
            Assert.Contains("User id copied", ActivityThread.Toasts);

            host.Screen.Touch("tap change_environment_button");
            // The first entry in the environment list is the one the later assertion finds as
            // Development.
            host.Screen.Touch("item List 0");
            // the app signs out and ends, to start anew on the server chosen
            Assert.Throws<ChangeServerEnvironmentException>(() => host.Screen.Touch("tap Button1"));
            // A new start picks up the environment chosen, and because the change also signed out,
            // SignIn is needed before the settings can be reached again.
            host.Restart();
            Assert.IsType<AuthorizationViewModel>(JobHost.Shown);
            host.SignIn();
            OpenSecretSettings(host);
            Assert.Equal("Development", host.Text("current_environment"));
        }
    }
}
