/*
 * Handles utility meter (counter) operations against the Accrual API type. Reads and accepting an
 * admin request use GET, recording indications and editing use PUT with a body, adding uses POST
 * with the apartment id in the URL, and deleting uses DELETE. Each method builds its URL with
 * ServerUrlFactory and returns the injected service's TryApiResult task unchanged, so no state
 * passes between calls.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class CountersApiService : ICountersApiService
    {
        private readonly IPrivateRestApiService _restAttemptService;

        public CountersApiService(IPrivateRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }
        
        public Task<TryApiResult<CountersResponse>> GetCounters(string apartmentId)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.GetCounters, apartmentId);
            
            return _restAttemptService.TryGetAsync<CountersResponse>(url);
        }

        public Task<TryApiResult<Counter>> GetCounterIndications(string counterId, DateTime period)
        {
            // The period is formatted as year-month-day with dashes and no culture argument, and
            // the time of day is dropped. Two moments on the same day therefore request the same
            // period.
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.GetCounterIndications, counterId, period.ToString("yyyy-MM-dd"));
            
            return _restAttemptService.TryGetAsync<Counter>(url);
        }

        public Task<TryApiResult<Counter>> GetCounterWithInitialIndications(string counterId)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.GetCounterWithInitialIndications, counterId);
            
            return _restAttemptService.TryGetAsync<Counter>(url);
        }

        /// <summary>
        /// The year goes into the URL as a plain integer, and the reply holds the consumption
        /// figures for that year.
        /// </summary>
        public Task<TryApiResult<CounterConsumption>> GetCounterConsumption(string counterId, int year)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.GetCounterConsumption, counterId, year);
            
            return _restAttemptService.TryGetAsync<CounterConsumption>(url);
        }

        public Task<TryApiResult<Counter>> SetCounterIndications(string counterId, IndicationInfo indication)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.SetCounterIndications, counterId);
            
            // Indications are sent as the PUT body under the counter id, and the reply is the
            // updated Counter, not just a status.
            return _restAttemptService.TryPutAsync<IndicationInfo, Counter>(indication, url);
        }

        public Task<TryApiResult<Counter>> AcceptAdminRequest(string counterId)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Accrual, 
                CountersApiCommand.AcceptAdminRequest, counterId);
            
            // Accepting an admin request is a GET with only the counter id, yet it returns a
            // Counter like the write calls do.
            return _restAttemptService.TryGetAsync<Counter>(url);
        }

        public Task<TryApiResult<Counter>> AddCounter(string apartmentId, Counter counter)
        {
            // The new counter goes in the POST body and the owning apartment id goes in the URL.
            // The server's version of the counter comes back in the result.
            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accrual, CountersApiCommand.AddCounter, apartmentId);
            return _restAttemptService.TryPostAsync<Counter, Counter>(counter, url);
        }

        public Task<TryApiResult<Counter>> EditCounter(Counter counter)
        {
            // No id is placed in this URL, so the Counter sent as the PUT body is the only thing
            // that names the counter to edit.
            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accrual, CountersApiCommand.EditCounter);
            return _restAttemptService.TryPutAsync<Counter, Counter>(counter, url);
        }

        public Task<TryApiResult<ResponseStatus>> DeleteCounter(string counterId)
        {
            var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accrual, CountersApiCommand.DeleteCounter, counterId);
            // DELETE carries an empty object as its body and reports only a ResponseStatus.
            return _restAttemptService.TryDeleteAsync(new object(), url);
        }
    }
}
