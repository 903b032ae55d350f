/*
 * Platform uploader that posts files to a URL, taken from paths or raw bytes, one at a time or as
 * arrays. Each call accepts optional headers, parameters, a multipart boundary, cancellation and a
 * progress callback. The interface also declares events for completion, error and progress next to
 * the per-call callback, so a caller can listen either way.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Files.Models;

namespace VALBETRA.Core.Units.Files.Interfaces
{
    public interface INativeFileUploaderService
    {
        /// <summary>
        /// The completion and error events carry a FileUploadResponse, while the progress event
        /// carries a FileUploadProgress.
        /// </summary>
        event EventHandler<FileUploadResponse> FileUploadCompleted;
        event EventHandler<FileUploadResponse> FileUploadError;
        event EventHandler<FileUploadProgress> FileUploadProgress;

        /// <summary>
        /// Single file given by path; this overload names its first parameter serverUrl, while the
        /// other overloads call it url.
        /// </summary>
        Task<FileUploadResponse> UploadFileAsync(
            string serverUrl, FilePathItem filePathItem,
            System.Collections.Generic.IDictionary<string, string> headers = null,
            System.Collections.Generic.IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);

        /// <summary>
        /// The array overloads add a tag parameter ahead of the headers.
        /// </summary>
        Task<FileUploadResponse> UploadFileAsync(
            string url,
            FilePathItem[] fileItems,
            string tag,
            System.Collections.Generic.IDictionary<string, string> headers = null,
            System.Collections.Generic.IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);

        /// <summary>
        /// The byte overloads mirror the path overloads, with FileBytesItem in place of
        /// FilePathItem.
        /// </summary>
        Task<FileUploadResponse> UploadFileAsync(
            string url, FileBytesItem fileItem,
            System.Collections.Generic.IDictionary<string, string> headers = null,
            System.Collections.Generic.IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);

        Task<FileUploadResponse> UploadFileAsync(
            string url,
            FileBytesItem[] fileItems,
            string tag,
            System.Collections.Generic.IDictionary<string, string> headers = null,
            System.Collections.Generic.IDictionary<string, string> parameters = null, string boundary = null,
            CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);
    }
}
