using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Common.Models.ViewModelParameters;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Publications.Enums;
    using VALBETRA.Core.Units.Publications.Models;

    /// <summary>
    /// ChangeStatus and EditPublication report through the server and return an empty string on
    /// success or an error code on failure. LocalChangeStatus touches only the local copy and
    /// returns nothing.
    /// </summary>
    public interface IPublicationEditingService
    {
        /// <summary>
        ///     Service method changes publication status locally and via server
        /// </summary>
        /// <param name="publicationId">Unique publication ID</param>
        /// <param name="status">New publication status</param>
        /// <returns><see cref="TryResult{T}"/> returns empty line or error code</returns>
        Task<TryResult<string>> ChangeStatus(string publicationId, PublicationStatus status);
        
        /// <summary>
        ///     Publishes the edited publication via server
        /// </summary>
        /// <param name="editPublicationData">Edited publication</param>
        /// <param name="files">List of attached images</param>
        /// <returns><see cref="TryResult{T}"/> returns empty line or error code</returns>
        Task<TryResult<string>> EditPublication(EditPublicationData editPublicationData, List<PublicationFile> files);

        /// <summary>
        ///     Changes publication status locally
        /// </summary>
        /// <param name="publicationId">Unique publication ID</param>
        /// <param name="status">New publication status</param>
        void LocalChangeStatus(string publicationId, PublicationStatus status);
    }
}
