using System.Threading.Tasks;


namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Publications.Models;
    /// <summary>
    ///     Publications fetching by id service
    /// </summary>
    public interface IPublicationFetchService
    {
        /// <summary>
        ///     Fetches publication from server
        /// </summary>
        /// <param name="publicationId">Publication id to fetch</param>
        /// <returns>Method call result and publication object</returns>
        Task<TryResult<Publication>> FetchPublication(string publicationId);
    }
}
