namespace VALBETRA.Core.Units.Publications.API.Interfaces
{
    using System.Threading.Tasks;
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Network.Enums;
    using VALBETRA.Core.Units.Publications.DTO;

    /// <summary>
    ///     Service for creating, editing and deleting voting variants
    /// </summary>
    public interface IVariantsApiService
    {
        /// <summary>
        ///     Adding a publication variant
        /// </summary>
        /// <param name="publicationId">Publication ID to which the variant is added</param>
        /// <param name="variant">Data to create publication variant</param>
        /// <returns><see cref="TryApiResult{IdDTO}">Code with ID of created publication variant or error code from server</see></returns>
        Task<TryApiResult<IdDTO>> AddPublicationVariant(string publicationId, AddEditPublicationVariantData variant);

        /// <summary>
        ///     Editing a publication variant
        /// </summary>
        /// <param name="variantId">ID of the publication option to be edited</param>
        /// <param name="variant">Data to edit publication variant</param>
        /// <returns>Operation execution status</returns>
        Task<TryApiResult<ResponseStatus>> EditPublicationVariant(string variantId, AddEditPublicationVariantData variant);

        /// <summary>
        ///     Deleting a publication variant
        /// </summary>
        /// <param name="variantId">ID of the publication variant to be deleted</param>
        /// <returns>Operation execution status</returns>
        Task<TryApiResult<ResponseStatus>> DeletePublicationVariant(string variantId);
    }
}
