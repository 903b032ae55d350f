/*
 * Contract for deleting the user's account, yielding a TryResult that wraps a string.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    public interface IDeleteAccountService
    {
        Task<TryResult<string>> DeleteAccount();
    }
}
