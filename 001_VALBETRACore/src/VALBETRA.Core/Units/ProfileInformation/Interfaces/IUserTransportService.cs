using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// Only the read returns TryApiResult with the transport list. Add, edit and delete return
    /// TryResult&lt;string&gt;, and per their summaries add and delete also change local storage.
    /// EditTransport needs carUserId set on the object.
    /// </summary>
    public interface IUserTransportService
    {
        /// <summary>
        /// Takes a list of cars from the server
        /// </summary>
        /// <returns>Request state or error code</returns>
        Task<TryApiResult<List<Transport>>> GetUserTransportFromServer();

        /// <summary>
        /// Adds Transport to the server and local storage
        /// </summary>
        /// <param name="transport">Filled transport object</param>
        /// <returns>Request status</returns>
        Task<TryResult<string>> AddTransport(Transport transport);

        /// <summary>
        /// Edit Transport
        /// </summary>
        /// <param name="transport">Edit transport needed carUserId</param>
        /// <returns>Process completion status or error code</returns>
        Task<TryResult<string>> EditTransport(Transport transport);

        /// <summary>
        /// Removes the Transport from the server and local storage
        /// </summary>
        /// <param name="userTransportId">ID of the transport to be removed</param>
        /// <returns>Successfully invoked or error code</returns>
        Task<TryResult<string>> DeleteTransport(string userTransportId);
    }
}
