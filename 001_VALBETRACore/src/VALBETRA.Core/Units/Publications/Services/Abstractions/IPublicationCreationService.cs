using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Common.Models.ViewModelParameters;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Publications.Models;

    /// <summary>
    /// AddPublication goes to the server and returns TryResult&lt;string&gt;. LocalAddPublication
    /// skips the server and writes only the local database.
    /// </summary>
    public interface IPublicationCreationService
    {
        /// <summary>
        ///     The service method creates a publication by sending a request to the server
        /// </summary>
        /// <param name="addPublicationData">The publication to be created</param>
        /// <returns></returns>
        Task<TryResult<string>> AddPublication(AddPublicationData addPublicationData);

        /// <summary>
        ///     A service method that does not interact with the server and adds a publication to the local database
        /// </summary>
        /// <param name="publication">The publication to be added</param>
        void LocalAddPublication(Publication publication);
    }
}
