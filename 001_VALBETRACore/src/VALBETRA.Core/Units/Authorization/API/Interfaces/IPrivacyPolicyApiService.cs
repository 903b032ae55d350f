/*
 * Fetches the privacy policy link response from the API.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Units.Authorization.DTO;

namespace VALBETRA.Core.Units.Authorization.API.Interfaces
{
    public interface IPrivacyPolicyApiService
    {
        Task<VALBETRA.Core.Common.Models.TryApiResult<PrivacyPolicyLinkResponse>> GetPrivacyPolicyLink();
    }
}
