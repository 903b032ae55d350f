using Android.Widget;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Authorization;
using Xunit;
using Xunit.Abstractions;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// Signing in and out from the start: by SMS code, by IVR call, by password, registering, the main tabs and the
    /// secret settings, through the screens against the backend's stand-in.
    /// </summary>
    public class SignInJobsTests
    {
        private const string NewPhone = "+380507654321";

        private readonly ITestOutputHelper _out;

        public SignInJobsTests(ITestOutputHelper output) => _out = output;

        private static string Text(JobHost host, string id) => ((TextView)host.Screen.Find(id)).Text;

        /// <summary>From the start to the sign-in screen, the phone number given.</summary>
        private static JobHost AtPhone(string phone)
        {
            var host = JobHost.FirstStart();
            host.Screen.Touch("tap open_authorization");
            host.Screen.Touch("type phone_number " + phone);
            host.Screen.Touch("tap login_button");
            return host;
        }

        [Fact]
        public void A_new_phone_is_confirmed_by_the_sms_code_the_backend_sends()
        {
            using var host = AtPhone(NewPhone.Substring(4));
            Assert.IsType<CheckSmsCodeViewModel>(JobHost.Shown);
            Assert.Equal(NewPhone, Text(host, "phone_number"));

            host.Screen.Touch("type code 0000");
            Assert.IsType<CheckSmsCodeViewModel>(JobHost.Shown);
            host.Screen.Touch("type code " + host.Backend.LastCode(NewPhone));

            Assert.IsType<RegistrationViewModel>(JobHost.Shown);
            Assert.Equal(NewPhone, Text(host, "phone_number"));
        }

        [Fact]
        public void A_known_user_signs_in_by_the_ivr_call_the_backend_makes()
        {
            using var host = AtPhone(JobHost.NeighbourPhone);
            Assert.IsType<InputPasswordViewModel>(JobHost.Shown);

            host.Screen.Touch("tap forgot_password_button");
            Assert.IsType<MainViewModel>(JobHost.Shown);

            host.Restart();
            Assert.IsType<MainViewModel>(JobHost.Shown);
        }
    }
}
