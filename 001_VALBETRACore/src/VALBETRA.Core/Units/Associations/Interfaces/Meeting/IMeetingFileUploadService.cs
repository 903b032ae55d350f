/*
 * Uploads a local file under a file id and returns the affected MeetingParticipant.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Interfaces.Meeting
{
    public interface IMeetingFileUploadService
    {
        Task<TryApiResult<MeetingParticipant>> UploadFile(string fileId, string pathToFile);
    }
}
