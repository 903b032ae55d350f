// A stand-in of the app's backend, written for this project: sign-in by phone (SMS code, IVR call, password),
// registration, the tokens and their refresh, and the password change and reset. The codes are printed on the
// server's console, which stands for the SMS here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.DTO.Password;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace Backend
{
    /// <summary>
    /// Serves the sign-in side of the backend. A caller proves a phone number in one of three ways:
    /// with an SMS code from CheckPhoneNumber or GetConfirmationCode, with an IVR call recorded by
    /// GetConfirmationCode, or with a password. Login then turns that proof into tokens. The
    /// password routes at the end act on the caller already bound to call.User.
    /// </summary>
    internal static class AuthApi
    {
        private const string Get = "GET";
        private const string Post = "POST";

        /// <summary>
        /// The routes mapped with open: true are the ones used before sign-in and check the device
        /// themselves through CheckDevice. The three password routes are mapped without it and read
        /// call.User instead.
        /// </summary>
        public static void Register(BackendServer server)
        {
            server.Map(Get, ApiType.Authorization, AuthorizationApiCommand.CheckPhoneNumber, CheckPhoneNumber, open: true);
            server.Map(Get, ApiType.Authorization, AuthorizationApiCommand.GetConfirmationCode, GetConfirmationCode, open: true);
            server.Map(Get, ApiType.Authorization, AuthorizationApiCommand.CheckConfirmationCode, CheckConfirmationCode, open: true);
            server.Map(Get, ApiType.Authorization, AuthorizationApiCommand.CheckCallStatus, CheckCallStatus, open: true);
            server.Map(Post, ApiType.Authorization, AuthorizationApiCommand.Login, Login, open: true);
            server.Map(Post, ApiType.Authorization, TokenApiCommand.RefreshToken, RefreshToken, open: true);
            server.Map(Get, ApiType.Authorization, CountryInfoApiCommand.GetCountryInfo, call => call.World.Seed.Countries, open: true);
            server.Map(Get, ApiType.Feedback, PrivacyPolicyApiCommand.GetPrivacyPolicyLink,
                call => new PrivacyPolicyLinkResponse { Value = call.World.Seed.PrivacyPolicyLink, Version = 1 }, open: true);
            server.Map(Post, ApiType.Authorization, PasswordApiCommand.ChangePassword, ChangePassword);
            server.Map(Post, ApiType.Authorization, PasswordApiCommand.ForgotPasswordRequest, ForgotPasswordRequest);
            server.Map(Post, ApiType.Authorization, PasswordApiCommand.ForgotPassword, ForgotPassword);
        }

        /// <summary>
        /// The calls made before sign-in carry the device's id and its token (the SHA-256 of the id).
        /// </summary>
        private static void CheckDevice(Call call, string phone)
        {
            // Rejects with 401 when the device id header is missing or empty, or when the
            // authorization header differs from the value GetAuthorizationXHeader derives from
            // that id.
            string deviceId = call.Header(SettingUriService.DeviceIdXHeader);
            if (string.IsNullOrEmpty(deviceId) ||
                call.Header(SettingUriService.AuthorizationXHeader) != ServerHeaderExtensions.GetAuthorizationXHeader(deviceId))
                throw new ApiError(401, "invalid_token");

            // Skip(1) lets the first character be a non-digit such as a leading '+'. Every later
            // character must be a digit, the whole number must have at least 10 characters, and it
            // must start with the code of one of the seeded countries.
            if (string.IsNullOrEmpty(phone) || !phone.Skip(1).All(char.IsDigit) || phone.Length < 10 ||
                !call.World.Seed.Countries.Any(x => phone.StartsWith(x.Code)))
                throw new ApiError(400, "phone_number_not_supported");

            // Binds the phone to the device that asked last, overwriting any earlier one.
            // GetConfirmationCode reads this entry to know where to push the IVR call status.
            call.World.DeviceByPhone[phone] = deviceId;
        }

        private static object CheckPhoneNumber(Call call)
        {
            string phone = call.Arg(0);
            CheckDevice(call, phone);
            // SMS and IVR are offered for every phone.
            var types = new List<ConfirmationType> { ConfirmationType.SMS, ConfirmationType.IVR };
            var user = call.World.UserByPhone(phone);
            // A user who already has a password gets PASSWORD added to the offered types, and no
            // code is sent.
            if (user?.Password != null)
            {
                types.Add(ConfirmationType.PASSWORD);
                return new CheckPhoneNumberResponse
                {
                    AvailableConfirmationTypes = types, ConfirmationSent = false, ConfirmationType = ConfirmationType.PASSWORD,
                };
            }

            // Any other phone, including one with no user yet, is sent an SMS code at once.
            call.World.SendCode(phone, "SMS");
            return new CheckPhoneNumberResponse
            {
                AvailableConfirmationTypes = types, ConfirmationSent = true, ConfirmationType = ConfirmationType.SMS,
                NextConfirmationAfter = 60,
            };
        }

        private static object GetConfirmationCode(Call call)
        {
            // Argument 0 is the confirmation type and argument 1 is the phone.
            string phone = call.Arg(1);
            CheckDevice(call, phone);
            if (call.Arg(0) == nameof(ConfirmationType.IVR))
            {
                // The IVR call counts as answered and confirmed immediately; Login removes this
                // status when it signs the phone in.
                call.World.Calls[phone] = CallStatus.SUCCESS;
                call.World.Console.WriteLine($"[backend] IVR call to {phone}: answered and confirmed");
                if (call.World.DeviceByPhone.TryGetValue(phone, out string deviceId))
                {
                    // the call rings a moment before it is answered: the device hears of it after the app has shown the call's screen
                    CallStatusData status = CallStatusOf(call.World, phone);
                    Action<string, string, object> push = call.World.Push;
                    // The delayed push is not awaited. The response returns first, and the
                    // discarded task leaves any failure of push unobserved.
                    _ = Task.Delay(TimeSpan.FromSeconds(2)).ContinueWith(_ => push(SocketHub.DevicePrefix + deviceId, "CallStatusChanged", status));
                }
                return new object();
            }

            // Any type other than IVR sends a new SMS code.
            call.World.SendCode(phone, "SMS");
            return new object();
        }

        private static CallStatusData CallStatusOf(World world, string phone)
        {
            var user = world.UserByPhone(phone);
            return new CallStatusData
            {
                CallStatus = world.Calls.TryGetValue(phone, out CallStatus status) ? status : CallStatus.UNKNOWN,
                FirstName = user?.Profile.Firstname,
                LastName = user?.Profile.Lastname,
                SearchAssociationRequired = user == null || !user.Memberships.Any(),
            };
        }

        private static object CheckCallStatus(Call call)
        {
            CheckDevice(call, call.Arg(0));
            return CallStatusOf(call.World, call.Arg(0));
        }

        private static object CheckConfirmationCode(Call call)
        {
            string phone = call.Arg(1);
            CheckDevice(call, phone);
            // Compares the code with LastCode. Login checks it again separately, through TakeCode.
            if (call.World.LastCode(phone) != call.Arg(0))
                throw new ApiError(400, "invalid_confirmation_code");

            var user = call.World.UserByPhone(phone);
            return new CheckSmsCodeResponse
            {
                FirstName = user?.Profile.Firstname, LastName = user?.Profile.Lastname,
                SearchAssociationRequired = user == null || !user.Memberships.Any(),
            };
        }

        private static object Login(Call call)
        {
            var data = call.Read<LoginData>() ?? throw new ApiError(400, "bad_request");
            string phone = data.Login;
            CheckDevice(call, phone);
            var user = call.World.UserByPhone(phone);

            // An empty code means a password sign-in. The length check runs first, so a password
            // of five characters fails with too_short_password even when it is wrong. The phone
            // must also belong to a user whose password is set.
            if (string.IsNullOrEmpty(data.Code))
            {
                if (string.IsNullOrEmpty(data.Password) || data.Password.Length < 6)
                    throw new ApiError(400, "too_short_password");
                if (user?.Password == null || user.Password != data.Password)
                    throw new ApiError(400, "bad_credentials");
                return Tokens(call.World, user);
            }

            // The code "IVR" stands for the recorded call. The status is removed even when it is
            // not SUCCESS, so each recorded call can confirm one login at most.
            if (data.Code == nameof(ConfirmationType.IVR))
            {
                if (!call.World.Calls.Remove(phone, out CallStatus status) || status != CallStatus.SUCCESS)
                    throw new ApiError(400, "invalid_confirmation_code");
            }
            else if (!call.World.TakeCode(phone, data.Code))
            {
                throw new ApiError(400, "invalid_confirmation_code");
            }

            // On a code sign-in a password is optional, but a password that is given must have at
            // least 6 characters. This check runs after the code has already been taken.
            if (!string.IsNullOrEmpty(data.Password) && data.Password.Length < 6)
                throw new ApiError(400, "too_short_password");

            // A phone without a user creates one here.
            user ??= call.World.NewUser(phone, data.FirstName, data.LastName);
            // Names are overwritten only when a first name is sent. The last name is then copied
            // as sent, even if it is empty.
            if (!string.IsNullOrEmpty(data.FirstName))
            {
                user.Profile.Firstname = data.FirstName;
                user.Profile.Lastname = data.LastName;
                user.UpdateTime = call.World.Now();
            }

            if (!string.IsNullOrEmpty(data.Password))
                user.Password = data.Password;

            call.World.Console.WriteLine($"[backend] {phone} signed in as {user.Id}");
            return Tokens(call.World, user);
        }

        /// <summary>
        /// The tokens, and the newest critical version of the app if there is one: the app asks for that update first.
        /// </summary>
        private static AuthorizationResponse Tokens(World world, UserRecord user)
        {
            // CriticalVersion is the last CRITICAL entry in the seed's version order, or null when
            // there is none.
            var (access, refresh) = world.IssueTokens(user);
            return new AuthorizationResponse
            {
                Token = access, TimelessToken = refresh,
                CriticalVersion = world.Seed.Versions.LastOrDefault(x => x.Priority == VersionPriority.CRITICAL)?.Number,
            };
        }

        private static object RefreshToken(Call call)
        {
            var data = call.Read<RefreshTokenData>();
            // Looks up the user by refresh token; no matching user gives invalid_refresh_token.
            var user = call.World.UserByRefreshToken(data?.TimelessToken) ?? throw new ApiError(400, "invalid_refresh_token");
            // The used refresh token is revoked before a new pair is issued.
            call.World.RevokeRefreshToken(data.TimelessToken);
            return Tokens(call.World, user);
        }

        private static object ChangePassword(Call call)
        {
            var data = call.Read<ChangePasswordData>();
            // A user without a password may set one without giving an old one. Otherwise
            // OldPassword must match, and a missing body counts as a mismatch.
            if (call.User.Password != null && call.User.Password != data?.OldPassword)
                throw new ApiError(400, "bad_credentials");
            if (string.IsNullOrEmpty(data?.NewPassword) || data.NewPassword.Length < 6)
                throw new ApiError(400, "too_short_password");

            call.User.Password = data.NewPassword;
            // Revokes the user's existing tokens, then answers with a fresh pair.
            call.World.RevokeTokens(call.User);
            return Tokens(call.World, call.User);
        }

        private static object ForgotPasswordRequest(Call call)
        {
            // The reset code goes to the signed-in user's own phone. The operation id returned
            // here is built from NewId with "op-" and the user's id.
            call.World.SendCode(call.User.Phone, "Password reset");
            return new OperationData(call.World.NewId("op-" + call.User.Id));
        }

        private static object ForgotPassword(Call call)
        {
            var data = call.Read<ForgotPasswordData>();
            // The code is taken from the user's own phone; a wrong or missing code gives
            // invalid_confirmation_code.
            if (!call.World.TakeCode(call.User.Phone, data?.SmsCode))
                throw new ApiError(400, "invalid_confirmation_code");
            if (string.IsNullOrEmpty(data.NewPassword) || data.NewPassword.Length < 6)
                throw new ApiError(400, "too_short_password");

            call.User.Password = data.NewPassword;
            // Same as ChangePassword: earlier tokens are revoked and a new pair is returned.
            call.World.RevokeTokens(call.User);
            return Tokens(call.World, call.User);
        }
    }
}
