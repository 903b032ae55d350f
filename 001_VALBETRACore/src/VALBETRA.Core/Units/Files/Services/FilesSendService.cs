/*
 * Moves files between the device and the server. Two overloads upload a local file, one from a
 * path and one from a picked FileResult, and a third method fetches a file by full URL or
 * server-relative path. Uploads require the file to be between one byte and the configured maximum
 * size. They build a FileDTO with name, MIME type and path, refresh the token, and pass everything
 * to SendFile, which runs the native upload and parses the reply. SendFile and the fetch both
 * react to HTTP 401 by refreshing the access token but still return the failed result, so retrying
 * is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using Xamarin.Essentials;
using FilePathItem = VALBETRA.Core.Units.Files.Models.FilePathItem;

namespace VALBETRA.Core.Units.Files.Services
{
    internal class FilesSendService : IFilesSendService
    {
        private readonly IRestClientService _restAttemptService;
        private readonly INativeFileUploaderService   _nativeFileUploaderService;
        private readonly ITokenService _tokenService;

        public FilesSendService(
            IRestClientService restAttemptService,
            ITokenService tokenService,
            INativeFileUploaderService nativeFileUploaderService )
        {
            _restAttemptService = restAttemptService;
            _tokenService = tokenService;
            _nativeFileUploaderService = nativeFileUploaderService;
        }

        public async Task< TryResult< Files.Models.File > > AttemptSendFileToServer(
            string fileName,
            CancellationToken cancellationToken = default, Action< FileUploadProgress > progress = null )
        {
            if ( string.IsNullOrEmpty( fileName ) )
                return TryResult.Unsucceed< Files.Models.File >();

            // The file must exist, because FileInfo.Length throws for a missing file rather than
            // producing a failed result. Zero-byte files and files above AppSettings.MaxFileSize
            // are rejected before any network work.
            var fileSize = new FileInfo( fileName ).Length;
            if ( fileSize == 0 || fileSize > AppSettings.MaxFileSize )
                return TryResult.Unsucceed< Files.Models.File >();

            
            var name = Path.GetFileName(fileName);
            // The MIME type is chosen from the extension only; the file contents are not
            // inspected.
            var contentType = MimeTypeExtensions.GetMimeType(Path.GetExtension(fileName));

            // Cancellation is checked once here, before the token refresh and the upload start;
            // after that, the token is passed into the upload.
            if ( cancellationToken.IsCancellationRequested )
                return TryResult.Unsucceed< Files.Models.File >();
            
            var fileData = new FileDTO
            {
                FileName = name,
                FileType = contentType,
                FilePath = fileName
            };
            
            // Only the token value is taken here. SendFile does its own refresh and returns a
            // failure if that refresh fails.
            var tryRefreshResult = await _tokenService.RefreshToken();
            return await SendFile( fileData, tryRefreshResult?.Result, SettingUriService.UploadFileUri, cancellationToken, progress );
        }


        public async Task< TryResult< Files.Models.File > > AttemptSendFileToServer(
            FileResult fileData,
            CancellationToken cancellationToken = default, Action< FileUploadProgress > progress = null )
        {
            if ( fileData == null )
                return TryResult.Unsucceed< Files.Models.File >();

            // The size is read from the stored copy at FullPath, while the name and MIME type come
            // from FileName.
            var fileSize = new FileInfo( fileData.FullPath ).Length;
            if ( fileSize == 0 || fileSize > AppSettings.MaxFileSize )
                return TryResult.Unsucceed< Files.Models.File >();
            
            
            var name = Path.GetFileName(fileData.FileName);
            var contentType = MimeTypeExtensions.GetMimeType(Path.GetExtension(fileData.FileName));

            
            var dataToSend = new FileDTO
            {
                FileName = name,
                FileType = contentType,
                FilePath = fileData.FullPath,
            };
            var tryRefreshResult = await _tokenService.RefreshToken();
            return await SendFile( dataToSend, tryRefreshResult?.Result, SettingUriService.UploadFileUri, cancellationToken, progress );
        }

        public async Task< TryHttpResult< FileDTO > > AttemptGetFileFromServer( string filePath,
            CancellationToken cancellationToken,
            IProgress< ProgressDownloadBytes > progress,
            bool withToken = false )
        {
            var fileUri = filePath;
            Dictionary< string, string > serverHeaders = null;

            // A value starting with "http" (which also matches "https") is treated as a full
            // address and used as is; a token is attached only when withToken is set.
            if ( fileUri.StartsWith( "http", StringComparison.Ordinal ) )
            {
                if ( withToken )
                {
                    var tryRefreshResult = await _tokenService.RefreshToken();
                    if ( !tryRefreshResult.OperationSucceeded )
                    {
                        return TryHttpResult.Unsucceed< FileDTO >();
                    }
                    serverHeaders = tryRefreshResult.Result?.GetServerHeaders();
                }
            }
            else
            {
                // Any other value is a server-relative path. It is turned into a full URI by
                // SettingUriService and always sent with token headers, and a failed refresh ends
                // the call before any request.
                fileUri = SettingUriService.GetFileUri( filePath );
                var tryRefreshResult = await _tokenService.RefreshToken();
                if ( !tryRefreshResult.OperationSucceeded )
                {
                    return TryHttpResult.Unsucceed< FileDTO >();
                }
                serverHeaders = tryRefreshResult.Result?.GetServerHeaders();
            }

            // Both the original filePath and the resolved fileUri are passed to the REST client.
            var result = await _restAttemptService.FetchFileAsync< FileDTO >( filePath,
                fileUri, serverHeaders,
                progress,
                cancellationToken );
            // A 401 triggers an access-token refresh, but the unauthorized result is still
            // returned, so the caller sees a failure and must ask again to use the new token.
            if ( result.StatusCode == HttpStatusCode.Unauthorized )
                await _tokenService.RefreshAccessToken();

            return result;
        }

        private async Task< TryResult< Files.Models.File > > SendFile(
            FileDTO fileData,
            JWToken token,
            string uri,
            CancellationToken cancellationToken = default, Action< FileUploadProgress > progress = null )
        {
            // This refresh only gates the upload; the headers are built from the token passed in
            // as an argument.
            var tryhResult = await _tokenService.RefreshToken();
            if ( !tryhResult.OperationSucceeded )
            {
                return TryResult.Unsucceed< Files.Models.File >();
            }
            // The file is sent from its path, paired with the key "file", together with the
            // headers of the given token.
            var uploadResult = await _nativeFileUploaderService.UploadFileAsync( uri , new FilePathItem("file", fileData.FilePath) , token.GetServerHeaders(), null, null, cancellationToken, progress );
            
            // Only status 200 counts as success; a 201 or any other code is treated as failure
            // carrying the server's message.
            if ( uploadResult.StatusCode != 200 )
            {
                if ( uploadResult.StatusCode == 401 )
                    await _tokenService.RefreshAccessToken();
                
                return TryDetailResult.Unsucceed< Files.Models.File >( uploadResult.Message);
            }

            // On 200, the response message is parsed as the uploaded File; if parsing gives null,
            // the raw message is returned in a failed result.
            var dataFile = uploadResult.Message.TryLocalDeserializeString< Files.Models.File >(); 
            return dataFile == null 
                ? TryDetailResult.Unsucceed< Files.Models.File >( uploadResult.Message)
                : TryDetailResult.Create( true, dataFile, uploadResult.Message );
        }
    }
}
