/*
 * Posts files and form fields to a url as one multipart/form-data request, through a shared
 * HttpClient on ModernHttpClient's native handler. The three convenience overloads each turn their
 * input into an array of byte items and a tag, reading files from disk where paths are given. All
 * of them end in the last overload, which builds the form, sends it and reports the outcome. A 2xx
 * status raises one full progress report and then the completed event. Any other status, or a
 * transport failure, raises the error event instead. In every case the response is also returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using ModernHttpClient;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// Uploads files as a multipart form through the app's native HTTP stack and answers the server's status and body.
    /// </summary>
    public class DroidNativeFileUploaderService : INativeFileUploaderService
    {
        /// <summary>
        /// One client serves every upload, so connections are reused rather than a new handler
        /// being built per upload.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient(new NativeMessageHandler());

        public event EventHandler<FileUploadResponse> FileUploadCompleted;
        public event EventHandler<FileUploadResponse> FileUploadError;
        public event EventHandler<FileUploadProgress> FileUploadProgress;

        public Task<FileUploadResponse> UploadFileAsync(string serverUrl, FilePathItem filePathItem,
            IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null)
        {
            // The file's path becomes the tag that comes back in progress reports.
            return UploadFileAsync(serverUrl, new[] { filePathItem }, filePathItem.Path, headers, parameters, boundary, cancellationToken, progress);
        }

        public Task<FileUploadResponse> UploadFileAsync(string url, FilePathItem[] fileItems, string tag,
            IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null)
        {
            // Each file is read whole into memory before the request is built. A missing file
            // throws during this step, before anything is sent.
            var files = fileItems.Select(x => new FileBytesItem(x.FieldName, System.IO.File.ReadAllBytes(x.Path), Path.GetFileName(x.Path)));
            return UploadFileAsync(url, files.ToArray(), tag, headers, parameters, boundary, cancellationToken, progress);
        }

        public Task<FileUploadResponse> UploadFileAsync(string url, FileBytesItem fileItem,
            IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null)
        {
            return UploadFileAsync(url, new[] { fileItem }, fileItem.Name, headers, parameters, boundary, cancellationToken, progress);
        }

        public async Task<FileUploadResponse> UploadFileAsync(string url, FileBytesItem[] fileItems, string tag,
            IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null)
        {
            // Without a given boundary, the content generates its own.
            using var content = string.IsNullOrEmpty(boundary) ? new MultipartFormDataContent() : new MultipartFormDataContent(boundary);
            foreach (var parameter in parameters ?? new Dictionary<string, string>())
            {
                content.Add(new StringContent(parameter.Value), parameter.Key);
            }
            foreach (var fileItem in fileItems)
            {
                var file = new ByteArrayContent(fileItem.Bytes);
                // The content type comes from the extension of the file name.
                file.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeExtensions.GetMimeType(Path.GetExtension(fileItem.Name)));
                content.Add(file, fileItem.FieldName, fileItem.Name);
            }

            using var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            FileUploadResponse result;
            try
            {
                using var response = await Client.SendAsync(request, cancellationToken);
                // Any answer from the server, including 4xx and 5xx, keeps its body and status
                // code.
                result = new FileUploadResponse(await response.Content.ReadAsStringAsync(cancellationToken), (int)response.StatusCode);
            }
            catch (HttpRequestException e)
            {
                // A transport failure becomes status -1 with the exception message as body, so it
                // falls into the error branch below. Cancellation is not caught here and
                // propagates to the caller.
                result = new FileUploadResponse(e.Message, -1);
            }

            if (result.StatusCode < 200 || result.StatusCode > 299)
            {
                FileUploadError?.Invoke(this, result);
                return result;
            }

            // Progress is reported once, after the upload, as total over total: files of 100, 200
            // and 300 bytes give 600 of 600.
            var length = fileItems.Sum(x => (long)x.Bytes.Length);
            var uploaded = new FileUploadProgress(length, length, tag);
            progress?.Invoke(uploaded);
            FileUploadProgress?.Invoke(this, uploaded);
            FileUploadCompleted?.Invoke(this, result);
            return result;
        }
    }
}
