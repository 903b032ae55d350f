/*
 * Sends REST requests and file transfers over one HttpClient that uses a native message handler
 * and a 15-second timeout, and returns every outcome as a TryHttpResult. The verb methods build a
 * request and let the AddContent and AddHeaders extensions fill in the body and headers. They then
 * send it and pass the response to the GetResponse extension with the shared serializer.
 * FetchFileAsync and TryPostFileAsync read the response stream themselves in fixed-size chunks so
 * they can report progress. Any exception, including cancellation through the token, is caught and
 * returned as an unsuccessful result carrying its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using Newtonsoft.Json;
using ModernHttpClient;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace VALBETRA.Core.Units.Network.Services
{
    internal class RestClientService : IRestClientService
    {
        /// <summary>
        /// Chunk size for the manual read loops; a 2500-byte body can come in as 1024, 1024 and 452
        /// bytes, though any read may return fewer.
        /// </summary>
        private readonly int BufferSize = 1024;
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Created once per service instance and reused by every call, so the handler and timeout
        /// apply to all requests.
        /// </summary>
        private readonly HttpClient _client;
        private readonly JsonSerializer _serializer;

        public RestClientService()
        {
            _client = new HttpClient(new NativeMessageHandler())
            {
                Timeout = DefaultTimeout,
            };

            // This serializer is passed to GetResponse, while TryPostFileAsync parses its reply
            // with JsonConvert instead.
            _serializer = JsonSerializer.Create();
        }

        private HttpClient Client => _client;

        /// <summary>
        /// The progress argument goes to AddContent, so any upload reporting comes from that
        /// extension rather than from this method.
        /// </summary>
        public virtual async Task<TryHttpResult<TResponse>> PostAsync<TRequest, TResponse>(
            TRequest data, string url,
            Dictionary<string, string> headers = null,
            IProgress<ProgressCompleted> progress = null,
            CancellationToken token = default)
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Post, url);
                request.AddContent(data, progress);
                request.AddHeaders(headers);

                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);

                // Awaiting here, rather than returning the task, keeps the request and response
                // alive until GetResponse has read the body. This matters because
                // ResponseHeadersRead left the body unread when SendAsync returned.
                return await response.GetResponse<TResponse>(_serializer);
            }
            catch (Exception ex)
            {
                // Network failures, timeouts, cancellation and errors while reading the response
                // all end here, so callers get a failed result with the message text instead of an
                // exception.
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }

        public virtual async Task<TryHttpResult<TResponse>> PutAsync<TRequest, TResponse>(
            TRequest data, string url,
            Dictionary<string, string> headers = null,
            IProgress<ProgressCompleted> progress = null,
            CancellationToken token = default)
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Put, url);
                request.AddContent(data, progress);
                request.AddHeaders(headers);

                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);

                return await response.GetResponse<TResponse>(_serializer);
            }
            catch (Exception ex)
            {
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }

        public virtual async Task<TryHttpResult<TResponse>> GetAsync<TResponse>(string url,
            Dictionary<string, string> headers = null,
            IProgress<ProgressCompleted> progress = null,
            CancellationToken token = default)
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Get, url);
                request.AddHeaders(headers);

                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);

                return await response.GetResponse<TResponse>(_serializer);
            }
            catch (Exception ex)
            {
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }

        /// <summary>
        /// Unlike the other verbs, DELETE uses the default completion option, so SendAsync returns
        /// only after the whole body is buffered; AddContent gets no progress here.
        /// </summary>
        public virtual async Task<TryHttpResult<TResponse>> DeleteAsync<TRequest, TResponse>(
            TRequest data, string url,
            Dictionary<string, string> headers = null,
            CancellationToken token = default)
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Delete, url);
                request.AddContent(data);
                request.AddHeaders(headers);

                using HttpResponseMessage response = await Client.SendAsync(request, token).ConfigureAwait(false);

                return await response.GetResponse<TResponse>(_serializer);
            }
            catch (Exception ex)
            {
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }

        /// <summary>
        /// Downloads a body into a new TResponse, filling it from the bytes, the Content-Type
        /// header and the URL.
        /// </summary>
        public virtual async Task<TryHttpResult<TResponse>> FetchFileAsync<TResponse>(string code, string url,
            Dictionary<string, string> headers = null,
            IProgress<ProgressDownloadBytes> progress = null,
            CancellationToken token = default) where TResponse : FileDTO, new()
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Get, url);
                request.AddHeaders(headers);

                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);

                // Without a Content-Length header, total is -1 and progress is turned off. A
                // length of 0 keeps it on, but no chunk is ever reported.
                long total = response.Content.Headers.ContentLength ?? -1L;
                bool canReportProgress = total != -1 && progress != null;

                // A failed status returns before the body is read, leaving the error result to
                // GetResponse.
                if (!response.IsSuccessStatusCode)
                    return await response.GetResponse<TResponse>(_serializer);

                List<byte> byteData = new();

                await using Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                long totalRead = 0L;
                byte[] buffer = new byte[BufferSize];
                bool isMoreToRead = true;

                do
                {
                    // Checked before each chunk so cancellation aborts the download; the exception
                    // becomes a failed result in the catch.
                    token.ThrowIfCancellationRequested();
                    int read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false);
                    if (read == 0)
                    {
                        isMoreToRead = false;
                    }
                    else
                    {
                        // After a short read, bytes past index read are stale leftovers from the
                        // previous chunk, so only the first read bytes are copied.
                        if (read != buffer.Length)
                        {
                            byte[] temp = new byte[read];
                            Array.Copy(buffer, temp, read);

                            byteData.AddRange(temp);
                        }
                        else
                        {
                            byteData.AddRange(buffer);
                        }

                        totalRead += read;

                        if (canReportProgress)
                        {
                            // Reports cumulative bytes: after chunks of 1024 and 476 with a total
                            // of 1500, the second report is 1500 of 1500.
                            progress.Report(
                                new ProgressDownloadBytes(url, totalRead, total));
                        }
                    }
                } while (isMoreToRead);


                // FileName is the URL's last path segment, so a URL ending in /docs/report.pdf
                // gives report.pdf. If the response has no Content-Type, reading MediaType throws
                // and the catch returns a failed result.
                TResponse fileDTO = new()
                {
                    FileData = byteData.ToArray(),
                    FileType = response.Content.Headers.ContentType.MediaType,
                    FileName = Path.GetFileName(url),
                };

                return TryHttpResult.Create<TResponse>(true, fileDTO, null, null, response.StatusCode);
            }
            catch (Exception ex)
            {
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }

        /// <summary>
        /// Uploads a file from disk as multipart form data and parses the JSON reply; a missing
        /// file throws on open and yields a failed result.
        /// </summary>
        public virtual async Task<TryHttpResult<TResponse>> TryPostFileAsync<TResponse>(string url,
            Dictionary<string, string> headers,
            FileDTO fileData,
            IProgress<ProgressCompleted> progress = null,
            CancellationToken token = default)
        {
            DateTime start = DateTime.Now;

            try
            {
                using HttpRequestMessage request = new(HttpMethod.Post, url);

                List<byte> byteData = new();
                request.AddHeaders(headers);

                // The boundary is ten dashes followed by a fresh GUID in 32-digit form, which
                // makes it unlikely to appear inside the file bytes.
                MultipartFormDataContent content = new(string.Format("----------{0:N}", Guid.NewGuid()));

                // The file stays open until the method returns, because the request content
                // streams from it during SendAsync.
                await using FileStream fileStream = new(fileData.FilePath, FileMode.Open, FileAccess.Read);

                using StreamContent streamContent = new(fileStream);
                // TryAddWithoutValidation takes the FileType string as given, so the header parser
                // does not reject an unusual media type.
                streamContent.Headers.TryAddWithoutValidation("Content-Type", fileData.FileType);

                content.Add(streamContent, "file", fileData.FileName);
                request.Content = content;

                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);

                long total = response.Content.Headers.ContentLength ?? -1L;
                bool canReportProgress = total != -1 && progress != null;

                await using (Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    long totalRead = 0L;
                    byte[] buffer = new byte[BufferSize];
                    bool isMoreToRead = true;

                    do
                    {
                        token.ThrowIfCancellationRequested();
                        int read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false);
                        if (read == 0)
                        {
                            isMoreToRead = false;
                        }
                        else
                        {
                            if (read != buffer.Length)
                            {
                                byte[] temp = new byte[read];
                                Array.Copy(buffer, temp, read);

                                byteData.AddRange(temp);
                            }
                            else
                            {
                                byteData.AddRange(buffer);
                            }

                            totalRead += read;

                            if (canReportProgress)
                            {
                                // This counts the response body read, not the upload: 512 of 2048
                                // bytes reports 25.
                                progress.Report(new ProgressCompleted(((double)totalRead / total) * 100));
                            }
                        }
                    } while (isMoreToRead);
                }

                // The body is decoded before the status check so that both the error branch and
                // the success branch can parse it.
                string reponseBufferString = System.Text.Encoding.UTF8.GetString(byteData.ToArray(), 0, byteData.Count);

                // On failure the body is parsed as a ServerStatus and returned with the status
                // text; malformed JSON throws and ends in the catch instead.
                if (!response.IsSuccessStatusCode)
                {
                    return TryHttpResult.Unsucceed<TResponse>(
                        response.StatusCode.GetStatusText(),
                        JsonConvert.DeserializeObject<ServerStatus>(reponseBufferString));
                }

                return TryHttpResult.Create<TResponse>(true, JsonConvert.DeserializeObject<TResponse>(reponseBufferString), null, null, response.StatusCode);
            }
            catch (Exception ex)
            {
                return TryHttpResult.Unsucceed<TResponse>(ex.Message);
            }
            finally
            {
                DateTime end = DateTime.Now;
            }
        }
    }
}
