/*
 * A static holder for the REST and WebSocket base addresses, which are assigned at runtime,
 * together with header names. Every URI property is rebuilt from those bases on each read, so a
 * base change is picked up at once.
 */
using System;

namespace VALBETRA.Core.Settings
{
    public static class SettingUriService
    {
        public static string BaseUri { get; set; }

       public static string BaseWsUri { get; set; }

        public static string SecureHeader => @"Authorization";

        public static string PlatformHeader => @"Platform";

        public static string DeviceIdHeader => @"Device-id";

        public static string Bearer => "Bearer";

        public static string DeviceIdXHeader => @"X-Valbetra-Device-Id";

        public static string AuthorizationXHeader => @"X-Valbetra-Token";

        public static string UploadFileUri => $"{PrivateRestUri}/storage/v2/upload/public";

        public static string GetFileUri(string code)
        {
            // Values already starting with "http" count as full URLs and are returned as they are.
            // Otherwise "abc" becomes "{BaseUri}/storage/get/abc". A null code throws.
            if (!code.StartsWith("http", StringComparison.Ordinal))
            {
                return $"{PrivateRestUri}/storage/get/{code}";
            }

            return code;
        }

        #region VirtualClouds

        public static string WebSocketUri => $"{BaseWsUri}/ws/websocket";

        /// <summary>
        /// An unset BaseUri interpolates to an empty string, so derived addresses become relative
        /// paths such as "/storage/get/abc".
        /// </summary>
        public static string PrivateRestUri => $"{BaseUri}" ?? "";

        public static string PublicRestUri => $"{BaseUri}" ?? "";

        #endregion VirtualClouds

        #region Push Notifications

        /// <summary>
        /// The {0} placeholder is meant to take the push token through string formatting.
        /// </summary>
        public static string PushTokenValidationUri => "https://iid.googleapis.com/iid/info/{0}";

        public static string TestPushTokenUri => "https://fcm.googleapis.com/fcm/send";

        #endregion Push Notifications
    }
}
