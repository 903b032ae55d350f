/*
 * Wraps the transport API for the user's vehicles and tells the internal notification hub about
 * each successful add, edit or delete. Failures return the server error key and send no
 * notification. Successes return the operation's error key too, together with a true flag. Reading
 * the list only passes the API result through, with no notification.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class UserTransportService : IUserTransportService
    {
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly ITransportApiService            _transportApiService;

        public UserTransportService(IInternalNotificationHubService internalNotificationHubService,
                                    ITransportApiService transportApiService)
        {
            _internalNotificationHubService = internalNotificationHubService;
            _transportApiService            = transportApiService;
        }
        
        public async Task<TryApiResult<List<Transport>>> GetUserTransportFromServer() =>
            await _transportApiService.GetUserCars();

        public async Task<TryResult<string>> AddTransport(Transport transport)
        {
            TryApiResult<Transport> operationResult = await _transportApiService.AddCar(transport);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // The server assigns the id. Copying it onto the caller's object means the transport
            // sent to the hub, and the caller's own instance, carry the id the server returned.
            transport.UserCarId = operationResult.Result.UserCarId;
            _internalNotificationHubService.UpdateTransport(transport);
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> EditTransport(Transport transport)
        {
            TryApiResult<Network.Enums.ResponseStatus> operationResult = await _transportApiService.EditCar(transport);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }
            
            // The edited object is passed on as the caller sent it, not as the server returned it.
            _internalNotificationHubService.UpdateTransport(transport);
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> DeleteTransport(string userTransportId)
        {
            TryApiResult<Network.Enums.ResponseStatus> operationResult = await _transportApiService.DeleteCar(userTransportId);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }
            
            // Only the id is passed to the hub, not a transport object.
            _internalNotificationHubService.DeleteTransport(userTransportId);
            return TryResult.Create(true, operationResult.ErrorKey);
        }
    }
}
