/*
 * Checks for a file, and with the second call may also download it; both return TryResult<string>.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Files.Interfaces
{
    public interface IDownloadFileService
    {
        Task<TryResult<string>> TryCheckFile(string filePath, string fileName);

        /// <summary>
        /// Every parameter after filePath is optional: file name, cancellation, progress reporting
        /// and four flags that default to false.
        /// </summary>
        Task<TryResult<string>> TryCheckFileAndDownload(string filePath, string fileName = null,
            CancellationToken cancellationToken = default, IProgress<ProgressDownloadBytes> progress = default,
            bool isPrivateFile = false,
            bool forceDownload = false, bool ignoreMain = false, bool ignoreCache = false);
    }
}
