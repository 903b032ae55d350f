/*
 * Reads and edits an apartment's counters: listing by apartment id, indications for a period,
 * yearly consumption, submitting readings, and adding, editing or deleting a counter. Six of the
 * nine calls return the affected Counter.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface ICountersApiService
    {
        Task<TryApiResult<CountersResponse>> GetCounters(string apartmentId);
        Task<TryApiResult<Counter>> GetCounterIndications(string counterId, DateTime period);
        Task<TryApiResult<Counter>> GetCounterWithInitialIndications(string counterId);
        Task<TryApiResult<CounterConsumption>> GetCounterConsumption(string counterId, int year);
        Task<TryApiResult<Counter>> SetCounterIndications(string counterId, IndicationInfo indication);
        Task<TryApiResult<Counter>> AcceptAdminRequest(string counterId);
        /// <summary>
        /// The apartment id is passed apart from the Counter payload.
        /// </summary>
        Task<TryApiResult<Counter>> AddCounter(string apartmentId, Counter counter);
        Task<TryApiResult<Counter>> EditCounter(Counter counter);
        /// <summary>
        /// Only delete returns a ResponseStatus rather than a counter model.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> DeleteCounter(string counterId);
    }
}
