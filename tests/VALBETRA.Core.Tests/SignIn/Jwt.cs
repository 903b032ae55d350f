/*
 * Makes unsigned JWT strings for a user id and wraps objects as socket payloads in the shape the
 * backend sends.
 */
using System;
using System.Text;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Tests.SignIn
{
    /// <summary>
    /// Tokens and socket messages as the backend sends them
    /// </summary>
    public static class Jwt
    {
        public static string For(string userId)
        {
            // The subject is the user id, and the expiry is one hour ahead in Unix seconds.
            var payload = new JObject { ["sub"] = userId, ["exp"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() };
            // Three dot-separated parts: a header declaring alg "none", the payload, and an empty
            // signature.
            return $"{Encode("{\"alg\":\"none\"}")}.{Encode(payload.ToString())}.";
        }

        /// <summary>
        /// Base64url form: padding is dropped, '+' becomes '-', and '/' becomes '_'.
        /// </summary>
        private static string Encode(string json) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public static class SocketData
    {
        /// <summary>
        /// The same JToken wrapping the socket handler tests use.
        /// </summary>
        public static SocketResponseData Of(object data) => new SocketResponseData { Data = JToken.FromObject(data) };
    }
}
