/*
 * Keeps an expanded flag for admin requests, one per counter id, with set, get and removal of that
 * entry.
 */
namespace VALBETRA.Core.Units.Associations.Interfaces.Counters
{
    public interface ICounterAdminRequestService
    {
        bool GetCounterAdminRequestExpanded(string counterId);
        void SetCounterAdminRequestExpanded(string counterId, bool expanded);
        void RemoveCounterAdminRequestCollapsed(string counterId);
    }
}
