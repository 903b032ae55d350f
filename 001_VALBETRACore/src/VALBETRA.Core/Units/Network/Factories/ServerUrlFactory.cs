using System;
using System.Globalization;
using System.Text;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Network.Factories
{
    /// <summary>
    /// Builds the REST addresses of the backend: the base address, the api, the command, then each argument as a path segment.
    /// </summary>
    public static class ServerUrlFactory
    {
        public static string CreatePublicRestUrl(ApiType apiType, Enum command, params object[] args) =>
            CreateUrl(SettingUriService.PublicRestUri, apiType, command, args);

        public static string CreatePrivateRestUrl(ApiType apiType, Enum command, params object[] queryParams) =>
            CreateUrl(SettingUriService.PrivateRestUri, apiType, command, queryParams);

        private static string CreateUrl(string baseUri, ApiType apiType, Enum command, object[] args)
        {
            StringBuilder url = new StringBuilder(baseUri.TrimEnd('/'))
                .Append('/').Append(apiType)
                .Append('/').Append(command);

            foreach (object arg in args ?? Array.Empty<object>())
            {
                url.Append('/').Append(Uri.EscapeDataString(Convert.ToString(arg, CultureInfo.InvariantCulture) ?? string.Empty));
            }

            return url.ToString();
        }
    }
}
