/*
 * Exercises profile screens from start to finish through ProfileHost, with a signed-in user kept
 * in the host's settings. Each test navigates to a screen, sets its properties as a user would,
 * runs its commands, and then checks what reached the backend in host.Calls and what the user was
 * told in host.Told. Most tests run a command once with bad input, expecting no request, and again
 * with good input, expecting the request with the right content. Run casts a command to
 * IMvxAsyncCommand so that the test can await it.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.ProfileInformation;
using VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation;
using VALBETRA.Core.ViewModels.ProfileInformation.Password;
using VALBETRA.Core.ViewModels.ProfileInformation.UserTransport;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    [Collection(ProfileCollection.Name)]
    public class ProfileJobsTests
    {
        /// <summary>
        /// Seeds the settings store under Profile and TempToken, so screens that read these keys
        /// through the settings edge find a signed-in user.
        /// </summary>
        private static ProfileHost SignedIn()
        {
            var host = ProfileHost.Start();
            host.Settings["Profile"] = new Units.ProfileInformation.Models.Profile { Id = "u1", Firstname = "Ann", Lastname = "Lee", Login = "380501112233" };
            host.Settings["TempToken"] = new Units.Network.Models.JWToken("session-token");
            return host;
        }

        /// <summary>
        /// A command that is not an IMvxAsyncCommand makes the cast throw InvalidCastException.
        /// </summary>
        private static Task Run(System.Windows.Input.ICommand command) => ((IMvxAsyncCommand)command).ExecuteAsync();

        [Fact]
        public async Task A_short_privacy_list_is_told_and_a_refused_notification_change_is_told_and_undone()
        {
            var host = SignedIn();
            await host.Navigation.Navigate<MainProfileViewModel>();
            var profile = await host.WaitShown<MainProfileViewModel>();

            // No privacy answer is registered here, and exactly one message to the user is
            // expected.
            await Run(profile.ShowPrivacyCommand);
            Assert.Single(host.Told);
            // The settings answer enables only the messenger type.
            host.Answer("GetNotificationSettings", new { enabledTypes = new[] { "MESSENGER" }, dnd = new { enabled = false, zone = "UTC" } });
            await Run(profile.ShowNotificationsCommand);
            var settings = await host.WaitShown<NotificationSettingsViewModel>();

            // Turning publications on sends a set request with no answer, so it fails; the switch
            // must return to off and a second message must be told.
            settings.PublicationsNotificationsEnabled = true;
            await host.Until(() => host.Told.Count == 2 && !settings.PublicationsNotificationsEnabled);
            Assert.Contains(host.Calls, x => x.Url.Contains("SetNotificationSettings/PUBLICATIONS/True"));
        }

        [Fact]
        public async Task The_main_information_is_saved_only_with_a_name_and_reaches_the_server()
        {
            var host = SignedIn();
            // The fragment includes the slash, so it answers only urls that contain a /Profile
            // segment.
            host.Answer("/Profile", 200);
            await host.Navigation.Navigate<ViewModels.ProfileInformation.MyProfile.EditMainInformationViewModel>();
            var edit = await host.WaitShown<ViewModels.ProfileInformation.MyProfile.EditMainInformationViewModel>();
            // The form fills from the stored profile asynchronously, so the test waits until the
            // first name appears.
            await host.Until(() => edit.FirstName == "Ann");

            // A last name of only whitespace must block the save.
            edit.LastName = " ";
            await Run(edit.SaveCommand);
            Assert.DoesNotContain(host.Calls, x => x.Url.EndsWith("/Profile"));

            edit.LastName = "Smith";
            // The birthday is entered as dotted text, and only its parsed year, 1990, is checked.
            edit.BirthdayString = "01.02.1990";
            await Run(edit.SaveCommand);
            // Single also proves that the blocked attempt sent nothing.
            var sent = (Units.ProfileInformation.Models.Profile)host.Calls.Single(x => x.Method == "TryPutAsync" && x.Url.EndsWith("/Profile")).Request;
            Assert.Equal(("Smith", 1990), (sent.Lastname, sent.Birthday?.Year));
        }

        [Fact]
        public async Task A_transport_is_added_only_when_complete_and_its_brand_is_picked_in_the_autocomplete()
        {
            var host = SignedIn();
            host.Answer("SearchTransportBrands", new { content = new[] { new { id = "b1", name = "Audi" } } });
            // The add call echoes its request back, and the host's JSON round trip turns it into
            // the expected result type.
            host.Answer("GetAddEditTransport", (System.Func<object, object>)(request => request));

            await host.Navigation.Navigate<EditUserTransportViewModel, ViewModelParameter>(new ViewModelParameter(new TransportParameter { OperationType = OperationType.Create }));
            var edit = await host.WaitShown<EditUserTransportViewModel>();
            // Opening the brand autocomplete shows the shared autocomplete screen, and picking its
            // only item must reach edit.Brand through the navigation result.
            edit.OpenAutocompleteCommand.Execute(AutocompleteType.TransportBrand);
            var brands = await host.WaitShown<AutocompleteViewModel>();
            await host.Until(() => brands.ManagedItemsSource?.Count == 1);
            brands.SelectionChangedCommand.Execute(brands.ManagedItemsSource[0]);
            await host.Until(() => edit.Brand?.Id == "b1");

            // Without a model, a colour and a number, the add is refused with one message.
            await Run(edit.AddCarCommand);
            Assert.Single(host.Told);
            edit.Model = new AutocompletePOCO { Id = "m1", Title = "A4" };
            edit.Color = new AutocompletePOCO { Id = "c1", Title = "Red", Additional = "#f00" };
            edit.RegistrationNumber = "AA1";
            await Run(edit.AddCarCommand);
            // The sent transport must be built from the picked items: the model id from the model
            // item and the colour code from the colour item's Additional.
            var sent = (Transport)host.Calls.Single(x => x.Method == "TryPostAsync" && x.Url.Contains("GetAddEditTransport")).Request;
            Assert.Equal(("b1", "m1", "#f00", "AA1"), (sent.Brand.Id, sent.Model.ModelId, sent.Color.Code, sent.RegistrationNumber));
        }

        [Fact]
        public async Task A_password_is_changed_only_when_both_entries_match()
        {
            var host = SignedIn();
            host.Answer("ChangePassword", new { accessToken = "t", refreshToken = "tt" });
            await host.Navigation.Navigate<ChangePasswordViewModel>();
            var change = await host.WaitShown<ChangePasswordViewModel>();

            change.OldPassword = "old-secret";
            change.NewPassword = "new-secret";
            // The confirmation differs only in the case of one letter, so the comparison must be
            // case sensitive and no request may be sent.
            change.ConfirmPassword = "new-secreT";
            await Run(change.DoneCommand);
            Assert.DoesNotContain(host.Calls, x => x.Url.Contains("ChangePassword"));

            change.ConfirmPassword = "new-secret";
            await Run(change.DoneCommand);
            // Exactly one change request is expected, and two messages in all across the two
            // attempts.
            Assert.Single(host.Calls, x => x.Url.Contains("ChangePassword"));
            Assert.Equal(2, host.Told.Count);
        }

        [Fact]
        public async Task A_forgotten_password_sends_a_code_and_resets_with_it()
        {
            var host = SignedIn();
            // A url containing /ForgotPasswordRequest would also match /ForgotPassword;
            // registering the more specific fragment second makes it win, because later answers
            // are tried first.
            host.Answer("/ForgotPassword", new { accessToken = "t", refreshToken = "tt" });
            host.Answer("ForgotPasswordRequest", new { operationId = "op1" });
            await host.Navigation.Navigate<ChangePasswordViewModel>();
            var change = await host.WaitShown<ChangePasswordViewModel>();

            await Run(change.ForgotPasswordCommand);
            var reset = await host.WaitShown<ForgotPasswordViewModel>();
            reset.Code = "1234";
            // The chained assignment gives both password fields the same value.
            reset.NewPassword = reset.ConfirmPassword = "new-secret";
            await Run(reset.DoneCommand);
            // The reset request must carry the operation id from the code request, which is
            // checked in the serialized body.
            Assert.Contains("op1", Newtonsoft.Json.JsonConvert.SerializeObject(host.Calls.Single(x => x.Url.EndsWith("/ForgotPassword")).Request));
        }

        [Fact]
        public async Task A_support_message_is_sent_only_with_text()
        {
            var host = SignedIn();
            host.Answer("AddFeedback", 200);
            await host.Navigation.Navigate<SendMessageToSupportViewModel>();
            var support = await host.WaitShown<SendMessageToSupportViewModel>();
            // Sending with empty text must not reach the server.
            await support.SendMessageCommand.ExecuteAsync();
            Assert.DoesNotContain(host.Calls, x => x.Url.Contains("AddFeedback"));
            support.MessageText = "The lift is broken";
            await support.SendMessageCommand.ExecuteAsync();
            Assert.Single(host.Calls, x => x.Url.Contains("AddFeedback"));
        }

        [Fact]
        public async Task The_update_screen_opens_the_store_and_the_empty_details_show_their_kind()
        {
            var host = ProfileHost.Start();
            await host.Navigation.Navigate<UpdateAppViewModel>();
            (await host.WaitShown<UpdateAppViewModel>()).UpdateCommand.Execute(null);
            // The update command is expected to call the platform's url-opening member.
            Assert.Contains("OpenUrlLink", string.Join(";", host.Platform));

            await host.Navigation.Navigate<EmptyViewDetailsViewModel, ViewModelParameter>(new ViewModelParameter(
                new EmptyViewDetailsViewModelParameter { ViewType = InternetEmptyViewType.Debtors, HtmlText = "<p>none</p>" }));
            var details = await host.WaitShown<EmptyViewDetailsViewModel>();
            // The details screen must show the type and the HTML text exactly as they were passed.
            Assert.Equal((InternetEmptyViewType.Debtors, "<p>none</p>"), (details.ViewType, details.HtmlText));
        }
    }
}
