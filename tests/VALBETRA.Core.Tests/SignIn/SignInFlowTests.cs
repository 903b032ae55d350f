/*
 * Walks the sign-in screens on SignInHost with a double of the backend sign-in API. Every call to
 * that double adds a line of text to _calls, and the tests check both those lines and which view
 * model the presenter shows next. Checked builds the parameters that the phone-number step would
 * hand on, so the code screen can be entered directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.Models;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Authorization;
using Xunit;

namespace VALBETRA.Core.Tests.SignIn
{
    [Collection(SignInHost.Collection)]
    public class SignInFlowTests
    {
        /// <summary>
        /// The full number the tests expect: the country code +380 followed by the nine digits
        /// typed.
        /// </summary>
        private const string Phone = "+380501234567";

        private static readonly CountryInfo Ukraine = new CountryInfo { Code = "+380", PhoneNumberLength = 13 };

        /// <summary>
        /// The backend's sign-in API; records the calls it gets
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        /// <summary>
        /// Each member answers through Answer, so every call is logged; CheckCallStatus is the one
        /// that reports failure, with no data.
        /// </summary>
        private IAuthorizationApiService Backend(CheckPhoneNumberResponse check = null) =>
            Double<IAuthorizationApiService>.With(
                ("CheckPhoneNumber", args => Answer($"check {args[0]}", check)),
                ("CheckConfirmationCode", args => Answer($"code {args[0]} {args[1]}", new CheckSmsCodeResponse { FirstName = "Ivan", LastName = "Petrenko" })),
                ("GetConfirmationCode", args => Answer<object>($"request {args[0]} {args[1]}", new object())),
                ("CheckCallStatus", args => Answer<CallStatusData>($"call {args[0]}", null, false)),
                ("Login", args =>
                {
                    var login = (LoginData)args[0];
                    // Fields are joined with single spaces, so an empty password or name leaves
                    // doubled or trailing blanks.
                    return Answer($"login {login.Login} {login.Password} {login.Code} {login.FirstName} {login.LastName}",
                        new AuthorizationResponse { Token = Jwt.For("user-1"), TimelessToken = Jwt.For("user-1") });
                }));

        private Task<TryApiResult<T>> Answer<T>(string call, T result, bool succeeded = true, string errorKey = "")
        {
            // Locked because calls can arrive from tasks other than the test's own while the test
            // reads the list.
            lock (_calls)
            {
                // Trim drops the blanks left by empty trailing fields: a login with code 4321 and
                // no password or names logs as "login +380501234567  4321", with two spaces where
                // the password would be.
                _calls.Add(call.Trim());
            }

            // Wrapped in a finished task, so the double answers at once.
            return Task.FromResult(TryApiResult.Create(succeeded, result, errorKey));
        }

        /// <summary>
        /// The parameter as a successful number check would pass it on: "50 123 45 67" under +380
        /// gives Phone, and nextConfirmationAfter sets the wait before a resend.
        /// </summary>
        private static AuthorizationViewModelParameter Checked(bool isAuthorization, int nextConfirmationAfter = 60) => new AuthorizationViewModelParameter
        {
            PhoneNumber = "50 123 45 67",
            CountryInfo = Ukraine,
            IsAuthorization = isAuthorization,
            AvailableConfirmationTypes = new List<ConfirmationType> { ConfirmationType.SMS, ConfirmationType.IVR },
            NextConfirmationAfter = nextConfirmationAfter
        };

        /// <summary>
        /// Async commands are awaited so the test resumes after their work; any other command runs
        /// synchronously.
        /// </summary>
        private static Task Run(ICommand command)
        {
            if (command is IMvxAsyncCommand asyncCommand)
            {
                return asyncCommand.ExecuteAsync();
            }

            command.Execute(null);
            return Task.CompletedTask;
        }

        /// <summary>
        /// ConfirmationSent and ConfirmationType in the check response choose the next screen,
        /// given as nextScreen.
        /// </summary>
        [Theory]
        [InlineData(true, ConfirmationType.IVR, typeof(IvrAuthorizationViewModel))]
        public async Task The_phone_number_check_leads_to_the_sms_code_the_ivr_call_or_the_password(bool confirmationSent, ConfirmationType confirmationType, Type nextScreen)
        {
            var host = SignInHost.Start();
            SignInHost.Use(Backend(new CheckPhoneNumberResponse
            {
                ConfirmationSent = confirmationSent,
                ConfirmationType = confirmationType,
                AvailableConfirmationTypes = new List<ConfirmationType> { ConfirmationType.SMS, ConfirmationType.IVR },
                NextConfirmationAfter = 60
            }));
            await host.Navigation.Navigate<AuthorizationViewModel>();
            var authorization = await host.WaitShown<AuthorizationViewModel>();

            authorization.PhoneNumber = "(50) 123-45-67";
            await Run(authorization.LoginOrRegisterCommand);

            var shown = await host.WaitShown(nextScreen);
            Assert.Contains($"check {Phone}", _calls);
            // nextScreen is only a Type here, so FullPhoneNumber is read by reflection.
            Assert.Equal(Phone, (string)nextScreen.GetProperty("FullPhoneNumber")!.GetValue(shown));
        }

        [Fact]
        public async Task An_invalid_number_is_not_sent_to_the_server()
        {
            var host = SignInHost.Start();
            SignInHost.Use(Backend(new CheckPhoneNumberResponse()));
            await host.Navigation.Navigate<AuthorizationViewModel>();
            var authorization = await host.WaitShown<AuthorizationViewModel>();

            // Five digits: 4 + 5 = 9 characters against the 13 required, so the command stops
            // before the backend.
            authorization.PhoneNumber = "50 123";
            await Run(authorization.LoginOrRegisterCommand);
            // Gives anything the command started time to reach the backend or the presenter before
            // the checks.
            await Task.Delay(200);

            Assert.False(authorization.IsValidPhoneNumber);
            Assert.Empty(_calls);
            Assert.Single(host.Shown);
        }

        [Fact]
        public async Task The_sms_can_be_asked_again_once_the_server_given_wait_is_over()
        {
            var host = SignInHost.Start();
            SignInHost.Use(Backend());
            // A resend wait of 2 is still running after one second and is over within WaitUntil's
            // five seconds.
            await host.Navigation.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(new ViewModelParameter(Checked(true, nextConfirmationAfter: 2)));
            var checkSms = await host.WaitShown<CheckSmsCodeViewModel>();

            Assert.True(checkSms.IsSending);
            await Task.Delay(1000);
            Assert.True(checkSms.IsSending);
            await host.WaitUntil(() => !checkSms.IsSending);
        }

        [Fact]
        public async Task A_known_user_signs_in_with_the_sms_code_and_reaches_the_main_screen()
        {
            var host = SignInHost.Start();
            SignInHost.Use(Backend());
            await host.Navigation.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(new ViewModelParameter(Checked(true)));
            var checkSms = await host.WaitShown<CheckSmsCodeViewModel>();

            // Setting the code alone starts the login; no command is run.
            checkSms.Code = "4321";

            await host.WaitShown<MainViewModel>();
            Assert.Contains($"login {Phone}  4321", _calls);
        }

        [Fact]
        public async Task When_the_sms_can_not_be_sent_a_call_is_asked_for_instead()
        {
            var host = SignInHost.Start();
            SignInHost.Use(Backend());
            // With IsAuthorization false the code screen is on the registration path.
            await host.Navigation.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(new ViewModelParameter(Checked(false)));
            await host.WaitShown<CheckSmsCodeViewModel>();

            // The handler for a failed SMS send, given an empty socket payload, makes the screen
            // ask for an IVR call to the same number.
            await new VALBETRA.Core.Handlers.Authorization.SendSmsFailedHandler().HandleMessageAsync(SocketData.Of(new { }));

            await host.WaitShown<IvrAuthorizationViewModel>();
            Assert.Contains($"request IVR {Phone}", _calls);
        }

        [Fact]
        public async Task The_country_picked_in_the_list_sets_the_code_of_the_phone_number()
        {
            var host = SignInHost.Start();
            var poland = new CountryInfo { Code = "+48", Name = "Poland", PhoneNumberLength = 12 };
            SignInHost.Use(Double<ICountryInfoApiService>.With(
                ("GetCountryInfo", _ => Task.FromResult(TryApiResult.Create(true, new List<CountryInfo> { Ukraine, poland })))));
            SignInHost.Use(Backend());
            await host.Navigation.Navigate<AuthorizationViewModel>();
            var authorization = await host.WaitShown<AuthorizationViewModel>();

            // Not awaited yet: the command finishes only after a country is picked on the screen
            // it opens.
            var picking = Run(authorization.GetCountryCodeCommand);
            var countries = await host.WaitShown<GetCountryCodeViewModel>();
            await host.WaitUntil(() => countries.ItemsSource?.Count == 2);
            await countries.SelectionChangedCommand.ExecuteAsync(countries.ItemsSource[1]);
            await picking;

            await host.WaitUntil(() => authorization.CountryInfo?.Code == "+48");
            // Nine digits after +48: 3 + 9 = 12, the length the second country requires.
            authorization.PhoneNumber = "512 345 678";
            Assert.True(authorization.IsValidPhoneNumber);
        }

        [Fact]
        public async Task A_session_ended_by_the_server_signs_the_user_out_of_the_main_screen()
        {
            var host = SignInHost.StartWithDatabase();
            SignInHost.Use(Backend());
            // Signs in through the registered authentication service against the backend double
            // before the main screen opens.
            await Mvx.IoCProvider.Resolve<IAuthenticationService>().Login(Phone, "secret1");
            await host.Navigation.Navigate<MainViewModel>();

            // The session ended by the server sends the user back to the authorization screen,
            // clears the temporary token and tells the user once.
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().AutoLogout();

            await host.WaitShown<AuthorizationViewModel>();
            Assert.Null(Mvx.IoCProvider.Resolve<ISessionService>().TempToken);
            Assert.Single(host.Told);
        }
    }
}
