/*
 * Wraps the counters API so that each successful change is announced through the internal
 * notification hub. Add, edit, delete and indication calls reduce the API result to a TryResult
 * that carries success and the API error key, and they notify only on success. AcceptAdminRequest
 * instead returns the raw API result and notifies with the confirmed counter.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.Implementations.Counters
{
    public class CountersOperationService : ICountersOperationService
    {
        private readonly ICountersApiService _countersApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public CountersOperationService(ICountersApiService countersApiService, 
            IInternalNotificationHubService internalNotificationHubService)
        {
            _countersApiService = countersApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        /// <summary>
        /// On failure the error key is passed back and nothing is broadcast. On success, the
        /// counter returned by the server, not the one passed in, goes to CounterUpdated, and the
        /// message is an empty string.
        /// </summary>
        public async Task<TryResult<string>> AddCounter(string apartmentId, Counter counter)
        {
            TryApiResult<Counter> operationResult = await _countersApiService.AddCounter(apartmentId, counter);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.CounterUpdated(operationResult.Result);

            return TryResult.Create(true, string.Empty);
        }

        public async Task<TryResult<string>> EditCounter(Counter counter)
        {
            TryApiResult<Counter> operationResult = await _countersApiService.EditCounter(counter);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.CounterUpdated(operationResult.Result);

            return TryResult.Create(true, string.Empty);
        }

        public async Task<TryResult<string>> DeleteCounter(string counterId)
        {
            // Delete yields only a response status, so listeners are notified by id through
            // CounterDeleted instead of CounterUpdated.
            TryApiResult<Network.Enums.ResponseStatus> operationResult = await _countersApiService.DeleteCounter(counterId);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.CounterDeleted(counterId);

            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Recording indications also returns the updated counter, which goes out through the same
        /// CounterUpdated notification as add and edit.
        /// </summary>
        public async Task<TryResult<string>> SetCounterIndications(string counterId, IndicationInfo indication)
        {
            TryApiResult<Counter> operationResult = await _countersApiService.SetCounterIndications(counterId, indication);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.CounterUpdated(operationResult.Result);

            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Returns the API result itself so callers get the accepted counter;
        /// CounterAdminRequestConfirmed fires only when the call succeeded.
        /// </summary>
        public async Task<TryApiResult<Counter>> AcceptAdminRequest(string counterId)
        {
            TryApiResult<Counter> operationResult = await _countersApiService.AcceptAdminRequest(counterId);

            if (!operationResult.OperationSucceeded)
            {
                return operationResult;
            }

            _internalNotificationHubService.CounterAdminRequestConfirmed(operationResult.Result);

            return operationResult;
        }
    }
}
