/*
 * Uploads a photo or file payload and returns the same payload type in TryResult. Cancellation and
 * a progress callback are optional. An omitted token is CancellationToken.None, which never
 * cancels.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IPayloadUploadService
    {
        /// <summary>
        /// Progress arrives through an Action&lt;FileUploadProgress&gt;, which the
        /// IFileProgressPayload.UpdateProgress method group matches.
        /// </summary>
        Task<TryResult<PhotoPayloadDTO>> TryUploadPhotoAsync(PhotoPayloadDTO payload, CancellationToken cancellationToken = default,
                                                             Action<FileUploadProgress> progress = null);

        Task<TryResult<FilePayloadDTO>> TryUploadFileAsync(FilePayloadDTO payload, CancellationToken cancellationToken = default,
                                                           Action<FileUploadProgress> progress = null);
    }
}
