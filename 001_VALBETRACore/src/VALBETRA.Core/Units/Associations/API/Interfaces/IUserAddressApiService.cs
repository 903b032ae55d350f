/*
 * Reads and edits the user's requested addresses; each of the three calls returns a UserCards.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IUserAddressApiService
    {
        Task<TryApiResult<UserCards>> GetUserAddresses();

        Task<TryApiResult<UserCards>> DeleteRequestedAddress(string userAddressId);

        /// <summary>
        /// Only address is required; building and apartment numbers are nullable and default to
        /// null.
        /// </summary>
        Task<TryApiResult<UserCards>> AddRequestedAddress(string address,
                                                          string? buildingNumber = null,
                                                          string? apartmentNumber = null);
    }
}
