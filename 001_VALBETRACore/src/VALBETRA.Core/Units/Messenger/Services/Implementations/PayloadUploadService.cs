using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Uploads the local file of a photo or file message and answers the payload that points at the uploaded copy.
    /// </summary>
    public class PayloadUploadService : IPayloadUploadService
    {
        private readonly IFilesSendService _filesSendService;

        public PayloadUploadService(IFilesSendService filesSendService)
        {
            _filesSendService = filesSendService;
        }

        public async Task<TryResult<PhotoPayloadDTO>> TryUploadPhotoAsync(PhotoPayloadDTO payload, CancellationToken cancellationToken = default,
                                                                          Action<FileUploadProgress> progress = null)
        {
            var result = await _filesSendService.AttemptSendFileToServer(payload.Code, cancellationToken, progress).ConfigureAwait(false);
            if (!result.OperationSucceeded || string.IsNullOrEmpty(result.Result?.Link))
            {
                return TryResult.Unsucceed<PhotoPayloadDTO>();
            }

            return TryResult.Create(true, new PhotoPayloadDTO(result.Result.Link, Path.GetExtension(payload.Code)?.TrimStart('.'), payload.Description)
            {
                Height = payload.Height,
                Width = payload.Width
            });
        }

        public async Task<TryResult<FilePayloadDTO>> TryUploadFileAsync(FilePayloadDTO payload, CancellationToken cancellationToken = default,
                                                                        Action<FileUploadProgress> progress = null)
        {
            var result = await _filesSendService.AttemptSendFileToServer(payload.Link, cancellationToken, progress).ConfigureAwait(false);
            if (!result.OperationSucceeded || string.IsNullOrEmpty(result.Result?.Link))
            {
                return TryResult.Unsucceed<FilePayloadDTO>();
            }

            return TryResult.Create(true, new FilePayloadDTO(result.Result.Link, payload.Name, payload.Size, payload.Type)
            {
                Description = payload.Description
            });
        }
    }
}
