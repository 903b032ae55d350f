using System.Threading.Tasks;

namespace VALBETRA.Core.Units.SearchAddress.API.Interfaces
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.SearchAddress.DTO;
    using VALBETRA.Core.Units.SearchAddress.Models;

    /// <summary>
    ///     Search for a company by strict search
    /// </summary>
    public interface IAssociationSearchApiService
    {
        /// <summary>
        ///     Strict search for a company request to the server
        /// </summary>
        /// <param name="searchData">Search parameters</param>
        /// <returns>Code and server response</returns>
        Task<TryApiResult<AssociationSearchResponse>> StrictSearchAssociation(AssociationSearchData searchData);
        
        /// <summary>
        ///     Unstrict search for a company request to the server
        /// </summary>
        /// <param name="searchData">Search parameters</param>
        /// <returns>Code and server response</returns>
        Task<TryApiResult<AssociationSearchResponse>> UnstrictSearchAssociation(AssociationSearchData searchData);
        
        /// <summary>
        ///     Tries to load an empty apartment for registration
        /// </summary>
        /// <param name="associationId"></param>
        /// <returns>Status of operation</returns>
        Task<TryApiResult<AssociationInfo>> GetAssociationInfo(string associationId);
    }
}
