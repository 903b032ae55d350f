using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Network.Extensions
{
    /// <summary>
    /// The headers the backend expects: the session's bearer token, or the device's headers before sign-in.
    /// </summary>
    public static class ServerHeaderExtensions
    {
        public static Dictionary<string, string> GetServerHeaders(this JWToken token) =>
            new Dictionary<string, string>
            {
                { SettingUriService.SecureHeader, $"{SettingUriService.Bearer} {token.Token}" }
            };

        public static Dictionary<string, string> GetAuthorizationHeaders(this string deviceId) =>
            new Dictionary<string, string>
            {
                { SettingUriService.DeviceIdXHeader, deviceId },
                { SettingUriService.AuthorizationXHeader, GetAuthorizationXHeader(deviceId) }
            };

        /// <summary>
        /// The device's token for the calls made before sign-in: the SHA-256 of its id, in hex.
        /// </summary>
        public static string GetAuthorizationXHeader(string deviceId) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(deviceId ?? string.Empty))).ToLowerInvariant();
    }
}
