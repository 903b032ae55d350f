/*
 * Asynchronous counter operations: add a counter to an apartment, edit it, delete it, submit an
 * indication and accept an admin request.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.Interfaces.Counters
{
    public interface ICountersOperationService
    {
        Task<TryResult<string>> AddCounter(string apartmentId, Counter counter);

        Task<TryResult<string>> EditCounter(Counter counter);

        Task<TryResult<string>> DeleteCounter(string counterId);

        Task<TryResult<string>> SetCounterIndications(string counterId, IndicationInfo indication);

        /// <summary>
        /// Unlike the other calls, which return TryResult&lt;string&gt;, this one returns a Counter
        /// wrapped in TryApiResult.
        /// </summary>
        Task<TryApiResult<Counter>> AcceptAdminRequest(string counterId);
    }
}
