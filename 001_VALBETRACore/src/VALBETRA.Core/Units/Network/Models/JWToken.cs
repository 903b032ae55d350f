using System;
using System.Collections.Generic;
using System.Text;
using VALBETRA.Core.Common.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Units.Network.Models
{
    /// <summary>
    /// A JSON web token of the session: the raw token and the claims read from its payload.
    /// </summary>
    public class JWToken
    {
        public JWToken(string token)
        {
            Token = token;

            JObject claims = ReadPayload(token);
            UserId = claims?.Value<string>("sub");
            Permissions = claims?["permissions"]?.ToObject<Dictionary<string, List<AssociationPermission>>>();
        }

        public string Token { get; }

        [JsonIgnore]
        public string UserId { get; }

        [JsonIgnore]
        public Dictionary<string, List<AssociationPermission>> Permissions { get; }

        private static JObject ReadPayload(string token)
        {
            string[] parts = token?.Split('.');
            if (parts == null || parts.Length < 2)
                return null;

            try
            {
                string payload = parts[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
