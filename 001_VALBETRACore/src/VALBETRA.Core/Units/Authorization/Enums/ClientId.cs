/*
 * Client identifiers sent with token refresh; member names are written in lowercase with
 * underscores.
 */
using VALBETRA.Core.Units.Network.JsonConverters;

using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ClientId
    {
        osbb_client_mobile,
        osbb_admin_web,
        osbb_cabinet_web
    }
}
