using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    /// <summary>
    /// Each operation takes a participant id and returns the resulting MeetingParticipant.
    /// </summary>
    public interface IMeetingProgressOperationService
    {
        /// <summary>
        /// Он-лйн -> офф-лайн
        /// </summary>
        Task<TryResult<MeetingParticipant>> ChangeOffline(string participantId);

        /// <summary>
        /// Флаг - уведомлен(ознакомлен с совещанием и результатами)
        /// </summary>
        Task<TryResult<MeetingParticipant>> ChangeNotified(string participantId);

        /// <summary>
        /// Удаление бюллетеня участника
        /// </summary>
        Task<TryResult<MeetingParticipant>> DeleteVotingList(string participantId);
    }
}
