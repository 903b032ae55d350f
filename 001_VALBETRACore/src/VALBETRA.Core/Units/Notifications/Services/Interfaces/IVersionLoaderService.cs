using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Notifications.Models;

namespace VALBETRA.Core.Units.Notifications.Services.Interfaces
{
    /// <summary>
    /// Takes the running version as a string and returns the latest version wrapped in
    /// TryApiResult.
    /// </summary>
    public interface IVersionLoaderService
    {
        /// <summary>
        /// Returns the latest version
        /// </summary>
        /// <param name="version">Current version</param>
        /// <returns>New version</returns>
        Task<TryApiResult<Version>> GetVersion(string version);
    }
}
