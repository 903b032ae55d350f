using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Network.Extensions
{
    public static class HttpExtensions
    {
        private const int ChunkSize = 4096;

        public static void AddHeaders(this HttpRequestMessage request, Dictionary<string, string> headers)
        {
            if (headers == null)
                return;

            foreach ((string name, string value) in headers)
                request.Headers.TryAddWithoutValidation(name, value);
        }

        /// <summary>
        /// Sends the data as JSON, reporting the share written when a progress is given.
        /// </summary>
        public static void AddContent<TRequest>(this HttpRequestMessage request, TRequest data,
            IProgress<ProgressCompleted> progress = null)
        {
            if (data == null)
                return;

            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            request.Content = new ProgressContent(body, progress);
            request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json") { CharSet = "utf-8" };
        }

        public static async Task<TryHttpResult<TResponse>> GetResponse<TResponse>(this HttpResponseMessage response,
            JsonSerializer serializer)
        {
            string body = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                return TryHttpResult.Unsucceed<TResponse>(response.StatusCode.GetStatusText(),
                    Deserialize<ServerStatus>(serializer, body), response.StatusCode);
            }

            return TryHttpResult.Create(true, Deserialize<TResponse>(serializer, body), null, null, response.StatusCode);
        }

        /// <summary>
        /// The status as the server's error keys are written: ServiceUnavailable gives "service_unavailable".
        /// </summary>
        public static string GetStatusText(this HttpStatusCode statusCode) =>
            Regex.Replace(statusCode.ToString(), "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();

        private static T Deserialize<T>(JsonSerializer serializer, string body)
        {
            if (string.IsNullOrWhiteSpace(body))
                return default;

            if (typeof(T) == typeof(string))
                return (T)(object)body;

            try
            {
                using JsonTextReader reader = new JsonTextReader(new StringReader(body));
                return serializer.Deserialize<T>(reader);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        private sealed class ProgressContent : HttpContent
        {
            private readonly byte[] _body;
            private readonly IProgress<ProgressCompleted> _progress;

            public ProgressContent(byte[] body, IProgress<ProgressCompleted> progress)
            {
                _body = body;
                _progress = progress;
            }

            protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                for (int written = 0; written < _body.Length; written += ChunkSize)
                {
                    int count = Math.Min(ChunkSize, _body.Length - written);
                    await stream.WriteAsync(_body, written, count).ConfigureAwait(false);
                    _progress?.Report(new ProgressCompleted((double)(written + count) / _body.Length * 100));
                }
            }

            protected override bool TryComputeLength(out long length)
            {
                length = _body.Length;
                return true;
            }
        }
    }
}
