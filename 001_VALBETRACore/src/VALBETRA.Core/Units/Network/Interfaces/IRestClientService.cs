/*
 * Declares the HTTP client under the REST services: GET, POST, PUT and DELETE plus file upload and
 * download, each asynchronous and returning TryHttpResult<TResponse>. Every call takes a URL and a
 * header dictionary, which is optional on all but TryPostFileAsync. Most calls also take an
 * optional IProgress and CancellationToken; an omitted token is CancellationToken.None, which
 * never cancels.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface IRestClientService
    {
        /// <summary>
        /// TResponse appears only in the return type, so C# cannot infer it and callers name it
        /// explicitly.
        /// </summary>
        Task<TryHttpResult<TResponse>> GetAsync<TResponse>(string url,
                                                           Dictionary<string, string> headers = null,
                                                           IProgress<ProgressCompleted> progress = null,
                                                           CancellationToken token = default);

        /// <summary>
        /// Both type arguments must be given because TResponse cannot be inferred from the
        /// arguments; the request body comes before the URL.
        /// </summary>
        Task<TryHttpResult<TResponse>> PostAsync<TRequest, TResponse>(TRequest data, string url,
                                                                      Dictionary<string, string> headers = null,
                                                                      IProgress<ProgressCompleted> progress = null,
                                                                      CancellationToken token = default);

        /// <summary>
        /// Same shape as PostAsync, with the request body first.
        /// </summary>
        Task<TryHttpResult<TResponse>> PutAsync<TRequest, TResponse>(TRequest data, string url,
                                                                     Dictionary<string, string> headers = null,
                                                                     IProgress<ProgressCompleted> progress = null,
                                                                     CancellationToken token = default);

        /// <summary>
        /// Carries a request body like POST and PUT, but has no progress parameter.
        /// </summary>
        Task<TryHttpResult<TResponse>> DeleteAsync<TRequest, TResponse>(TRequest data, string url,
                                                                        Dictionary<string, string> headers = null,
                                                                        CancellationToken token = default);

        /// <summary>
        /// headers has no default here and comes before fileData, so callers must pass it, even as
        /// null.
        /// </summary>
        Task<TryHttpResult<TResponse>> TryPostFileAsync<TResponse>(string url,
                                                                   Dictionary<string, string> headers,
                                                                   FileDTO fileData,
                                                                   IProgress<ProgressCompleted> progress = null,
                                                                   CancellationToken token = default);

        /// <summary>
        /// The constraint makes the result a FileDTO subtype with a public parameterless
        /// constructor, which lets an implementer create it with new. Progress here is reported as
        /// ProgressDownloadBytes rather than ProgressCompleted, and code comes before url.
        /// </summary>
        Task<TryHttpResult<TResponse>> FetchFileAsync<TResponse>(string code,
                                                                 string url,
                                                                 Dictionary<string, string> headers = null,
                                                                 IProgress<ProgressDownloadBytes> progress = null,
                                                                 CancellationToken token = default) where TResponse : FileDTO, new();
    }
}
