/*
 * Sends a file to the server, given a file name or an Xamarin.Essentials.FileResult, and fetches a
 * file from the server as a FileDTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Files.Interfaces
{
    public interface IFilesSendService
    {
        /// <summary>
        /// Upload progress arrives through an Action callback, while the download method takes an
        /// IProgress instead.
        /// </summary>
        Task<TryResult<File>> AttemptSendFileToServer(string fileName, CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);
        Task<TryResult<File>> AttemptSendFileToServer(Xamarin.Essentials.FileResult fileData, CancellationToken cancellationToken = default, Action<FileUploadProgress> progress = null);

        /// <summary>
        /// withToken defaults to false.
        /// </summary>
        Task<TryHttpResult<FileDTO>> AttemptGetFileFromServer(string filePath, CancellationToken cancellationToken,
            IProgress<ProgressDownloadBytes> progress,
            bool withToken = false);
    }
}
