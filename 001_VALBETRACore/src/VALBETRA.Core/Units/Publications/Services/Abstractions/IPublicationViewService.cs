/*
 * Single asynchronous operation that takes a publication ID and returns a TryResult wrapping a
 * string.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;

    public interface IPublicationViewService
    {
        /// <param name="publicationId">Unique publication ID</param>
        Task<TryResult<string>> ViewPublication(string publicationId);
    }
}
