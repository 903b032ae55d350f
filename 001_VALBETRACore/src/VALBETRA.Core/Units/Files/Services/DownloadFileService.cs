/*
 * Resolves a file to a local copy. It looks for a copy already saved in the app's files folder
 * and, when none is found or a fresh copy is demanded, fetches the file through the file-sending
 * service and writes it to storage. TryCheckFileAndDownload decides whether the cache may be used
 * and whether the request needs a token, then hands off to TryDownloadFromCode.
 * TryDownloadFromCode holds one of three shared semaphore slots while it fetches and saves.
 * Results come back as a TryResult carrying a string: what storage returned on success, or a
 * status message or empty string on failure.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Models;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace VALBETRA.Core.Units.Files.Services
{
    public class DownloadFileService : IDownloadFileService
    {
        /// <summary>
        /// Shared by every download through this instance, so at most three fetch-and-save
        /// operations run at once; further callers wait asynchronously for a slot.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(3);
        private readonly IFilesSendService _fileRestApiService;
        private readonly IPermissionsService _permissionsService;
        private readonly IStorageOperationService _storageOperationService;

        public DownloadFileService(
            IPermissionsService permissionsService,
            IStorageOperationService storageOperationService,
            IFilesSendService fileRestApiService )
        {
            _fileRestApiService = fileRestApiService;
            _permissionsService = permissionsService;
            _storageOperationService = storageOperationService;
        }

        /// <summary>
        /// Succeeds with the given name unchanged when a file already exists at filePath. Otherwise
        /// it asks storage for a file named like fileName without its extension in the app's files
        /// folder and returns that lookup result as is. It never downloads.
        /// </summary>
        public async Task< TryResult< string > > TryCheckFile( string filePath, string fileName )
        {
            if ( System.IO.File.Exists(filePath) )
                return TryResult.Create( true, fileName );

            var fileNameWithoutExtension = MimeTypeExtensions.GetFileNameWithoutExtension( fileName, filePath );
            var tryResult = _storageOperationService.CheckFile( fileNameWithoutExtension, AppSettings.FilesPath );
            return tryResult;
        }

        public async Task< TryResult< string > > TryCheckFileAndDownload(
            string filePath,
            string fileName,
            CancellationToken cancellationToken, IProgress< ProgressDownloadBytes > progress,
            bool isPrivateFile = false, bool forceDownload = false, bool ignoreMain = false, bool ignoreCache = false )
        {
            // Private files and calls that ignore the main copy request the file with a token.
            // ignoreCache is folded into forceDownload, so either flag skips the cache lookup
            // below.
            var withToken = isPrivateFile || ignoreMain;
            forceDownload |= ignoreCache;
            var fileNameWithoutExtension = MimeTypeExtensions.GetFileNameWithoutExtension( fileName, filePath );

            if ( !forceDownload )
            {
                // The empty-path check applies only when the cache may be used.
                if ( string.IsNullOrEmpty( filePath ) )
                    return TryResult.Create( false, string.Empty );

                var tryResult = _storageOperationService.CheckFile( fileNameWithoutExtension, AppSettings.FilesPath );
                if ( tryResult.OperationSucceeded )
                    return tryResult;
            }

            // The name is passed on without its extension; the saved file's extension comes from
            // the file type the server reports.
            var result = await TryDownloadFromCode(filePath, fileNameWithoutExtension, AppSettings.FilesPath,
                    cancellationToken, progress, withToken )
                .ConfigureAwait( false );
            // A failed download is returned as a failure carrying the download's message or an
            // empty string.
            if ( !result.OperationSucceeded )
                return TryResult.Create( false, result.Result );
            return result;
        }
        

        private async Task< TryResult< string > > TryDownloadFromCode(
            string fileUrl,
            string fileName,
            string folderName,
            CancellationToken cancellationToken, IProgress< ProgressDownloadBytes > progress,
            bool withToken = false )
        {
            // The wait sits outside the try block, so a cancellation while waiting throws without
            // reaching the finally, which would otherwise release a slot never taken.
            await _blocker.WaitAsync( cancellationToken )
                .ConfigureAwait( false );
            try
            {
                var response = await _fileRestApiService.AttemptGetFileFromServer( fileUrl, cancellationToken, progress,
                        withToken )
                    .ConfigureAwait( false );
                if ( !response.OperationSucceeded )
                    return TryResult.Create( false,
                        response.Status?.Message );
                // A successful response with no bytes counts as failure, and nothing is written.
                if ( response.Result.FileData == null || response.Result.FileData.Length == 0 )
                    return TryResult.Create( false, string.Empty );

                var filePath = _storageOperationService.GetFilePath( fileName,
                    MimeTypeExtensions.GetExtension( response.Result.FileType ), folderName );
                var saveFileResult = _storageOperationService.TrySaveFile( filePath, response.Result.FileData );
                if ( !saveFileResult.OperationSucceeded )
                    return TryResult.Create< string >( false, string.Empty );

                var result = saveFileResult.Result;
                return TryResult.Create( true, result );
            }
            catch ( Exception e )
            {
                // Any exception from fetching or saving, including a cancellation during the
                // fetch, is logged through a logger resolved from the MvvmCross container and
                // turned into a failed result.
                Mvx.IoCProvider.Resolve < ILogger< DownloadFileService > >().LogError( e, nameof(TryDownloadFromCode) );
                return TryResult.Create( false, string.Empty );
            }
            finally
            {
                // Runs on every exit after the slot was taken, including the early returns, so the
                // three-slot limit stays intact.
                _blocker.Release();
            }
        }
    }
}
