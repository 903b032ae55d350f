using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Common.Models.ViewModelParameters;
    using VALBETRA.Core.Units.Publications.Models;

    /// <summary>
    /// SyncPublications merges by id, so syncing again does not create duplicates. LoadPublications
    /// returns the local list, paged by page and size, so it shows what the last sync stored.
    /// </summary>
    public interface IPublicationLoadService
    {
        /// <summary>
        ///     Syncing publications, this action should load publications changed since the last sync,
        ///     merge it with existing (based on id so it does not create duplicates),
        ///     and save it into local db
        /// </summary>
        /// <returns>Sync result (true or false)</returns>
        Task<bool> SyncPublications();

        /// <summary>
        ///     Used to load publications according to the page and size
        /// </summary>
        /// <param name="page">A page number</param>
        /// <param name="size">Size (the number of publications per page)</param>
        /// <returns>Whether publications was load successfully and the local list of publications</returns>
        Task<TryResult<List<Publication>>> LoadPublications(int page,
            int size);
    }
}
