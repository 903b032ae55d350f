/*
 * Deletes the user's account through the profile API and logs the user out only after the server
 * accepts the deletion. The string in the TryResult holds the server's error key on failure and is
 * empty on success.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;


namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class DeleteAccountService : IDeleteAccountService
    {
        private readonly ILogOutService _logOutService;
        private readonly IProfileApiService _profileApiService;
        
        public DeleteAccountService(ILogOutService logOutService, IProfileApiService profileApiService)
        {
            _logOutService = logOutService;
            _profileApiService = profileApiService;
        }

        public async Task<TryResult<string>> DeleteAccount()
        {
            TryApiResult<ResponseStatus> operationResult = await _profileApiService.DeleteAccount();

            // On failure logout is skipped, so the local session stays as it was.
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }
            
            // Logout is awaited, so the success result is returned only after logout has finished.
            await _logOutService.Logout();
            
            return TryResult.Create(true, string.Empty);
        }
    }
}
