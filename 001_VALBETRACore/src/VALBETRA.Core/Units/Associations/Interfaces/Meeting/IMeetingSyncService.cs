/*
 * Syncs meetings asynchronously and reports the outcome as a bool.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.Interfaces.Meeting
{
    public interface IMeetingSyncService
    {
        Task<bool> SyncMeetings();
    }
}
