/*
 * Uploads a local file to the organization meeting endpoint for a given file id and turns the
 * server reply into a MeetingParticipant. UploadFile refuses the input before any network call if
 * the path is null or empty, the file has no bytes, or it is larger than AppSettings.MaxFileSize.
 * It then refreshes the token, posts the file with that token's headers, and parses the reply.
 * Only a parsed participant is sent to the notification hub, and that happens before the caller
 * gets the result.
 */
using System.IO;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Interfaces;

namespace VALBETRA.Core.Units.Associations.Implementations.Meeting
{
    public class MeetingFileUploadService : IMeetingFileUploadService
    {
        private readonly INativeFileUploaderService _nativeFileUploaderService;
        private readonly ITokenService _tokenService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public MeetingFileUploadService(
            INativeFileUploaderService nativeFileUploaderService,
            ITokenService tokenService,
            IInternalNotificationHubService internalNotificationHubService)
        {
            _nativeFileUploaderService = nativeFileUploaderService;
            _tokenService = tokenService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task<TryApiResult<MeetingParticipant>> UploadFile(string fileId, string pathToFile)
        {
            if (string.IsNullOrEmpty(pathToFile))
            {
                return TryApiResult.Unsucceed<MeetingParticipant>();
            }

            var file = new FileInfo(pathToFile);
            // Length is read from disk here, so the path must name an existing file; a zero-byte
            // file is refused.
            if (file.Length == 0)
            {
                return TryApiResult.Unsucceed<MeetingParticipant>();
            }

            // The limit is inclusive: with a limit of 10, a 10-byte file passes and an 11-byte
            // file is refused.
            if (AppSettings.MaxFileSize < file.Length)
            {
                return TryApiResult.Unsucceed<MeetingParticipant>();
            }
            
            // A token is refreshed for every upload, and its result also supplies the request
            // headers used below.
            var tokenResult = await _tokenService.RefreshToken();
            if (!tokenResult.OperationSucceeded)
            {
                return TryApiResult.Unsucceed<MeetingParticipant>();
            }

            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization, MeetingApiCommand.UploadFile, fileId);
            var result = await _nativeFileUploaderService.UploadFileAsync(
                serverUrl: url,
                filePathItem: new FilePathItem("file", pathToFile),
                headers: tokenResult.Result.GetServerHeaders()
            );

            // Only 200 counts as success; any other code, including other 2xx codes, gives an
            // unsuccessful result with no message.
            if (result.StatusCode != 200)
            {
                return TryApiResult.Unsucceed<MeetingParticipant>();
            }
            
            var participant = result.Message.TryLocalDeserializeString<MeetingParticipant>();
            if (participant == null)
            {
                // The raw reply is kept in the failed result, so the caller can inspect a body
                // that did not parse as a participant.
                return TryApiResult.Unsucceed<MeetingParticipant>(result.Message);
            }
            
            _internalNotificationHubService.ParticipantUpdated(participant);

            return TryApiResult.Create(true, participant, result.Message);
        }
    }
}
