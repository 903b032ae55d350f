using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Publications.Models;
    
    /// <summary>
    /// The server calls take a Variant, while the Local methods take PublicationVariantData and
    /// touch only local storage. EditVariant is keyed by publicationId, while the API edit takes a
    /// variant id, so the variant's own id has to come from the Variant object. AddVariant returns
    /// the new variant ID as a string.
    /// </summary>
    public interface IVariantsService
    {
        /// <summary>
        ///     Adding a Publication Variant
        /// </summary>
        /// <param name="publicationId">The publication ID to which the variant is added</param>
        /// <param name="variant">Data for the formation of the publication option</param>
        /// <returns>ID of the publication variant, operation status</returns>
        Task<TryResult<string>> AddVariant(string publicationId, Variant variant);

        /// <summary>
        ///     Editing a publication variant
        /// </summary>
        /// <param name="publicationId">The publication ID of the option to be edited</param>
        /// <param name="variant">Data for the formation of the publication option</param>
        /// <returns>Operation execution status</returns>
        Task<TryResult<string>> EditVariant(string publicationId, Variant variant);

        /// <summary>
        ///     Deleting a Publication Variant
        /// </summary>
        /// <param name="variantId">ID of the publication variant to be deleted</param>
        /// <returns>Operation execution status</returns>
        Task<TryResult<string>> DeleteVariant(string variantId);

        /// <summary>
        ///     Adds a new publication variant to the local storage
        /// </summary>
        /// <param name="variantData">The publication variant to be added</param>
        void LocalAddVariant(PublicationVariantData variantData);

        /// <summary>
        ///     Removes the publication variant from local storage
        /// </summary>
        /// <param name="variantId">ID of the publication variant to be deleted</param>
        void LocalDeleteVariant(string variantId);

        /// <summary>
        ///     Changes the data of the publication variant in local storage
        /// </summary>
        /// <param name="variantData">Publication variant data to be changed</param>
        void LocalEditVariant(PublicationVariantData variantData);
    }
}
