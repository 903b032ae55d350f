/*
 * Sends text, a photo or a file to a conversation, each returning bool. The token is required, and
 * the media sends also take an Action<FileUploadProgress>; none of these parameters has a default.
 */
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IShareMessageService
    {
        Task<bool> SendTextMessageAsync(string message, string conversationId, CancellationToken token);

        /// <summary>
        /// The photo is given as a URL string, while the file form takes a FilePayloadDTO.
        /// </summary>
        Task<bool> SendPhotoAsync(string photoUrl, string conversationId, CancellationToken token, Action<FileUploadProgress> progress);

        Task<bool> SendFileAsync(FilePayloadDTO filePayload, string conversationId, CancellationToken token, Action<FileUploadProgress> progress);
    }
}
