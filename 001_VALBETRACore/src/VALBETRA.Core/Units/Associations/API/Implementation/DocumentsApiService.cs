using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    /// <summary>
    /// Client for document endpoints of the Organization API. Both calls are GETs with all inputs
    /// in the URL.
    /// </summary>
    public class DocumentsApiService : IDocumentsApiService
    {
        /// <summary>
        /// a private instance of the <see cref="IPrivateRestApiService"/>
        /// </summary>
        private readonly IPrivateRestApiService _privateRestApiService;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="privateRestAttemptService"></param>
        public DocumentsApiService(IPrivateRestApiService privateRestAttemptService)
        {
            _privateRestApiService = privateRestAttemptService;
        }

        /// <summary>
        /// Read all documents API method
        /// </summary>
        /// <param name="ownerId">Owner id</param>
        /// <param name="categoryId">Double param: Category id (if param not empty) || Building id (if param is empty)</param>
        /// <param name="page">Page for showing</param>
        /// <param name="count">Max count elements on the page</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with List of documents</returns>
        public Task<TryApiResult<PageableResponse<Document>>> GetDocuments(
            string ownerId, string categoryId, int page = 0, int count = 20)
        {
            // categoryId is not checked here; an empty string is forwarded unchanged, and that
            // selects the building case described above. The URL arguments follow the order
            // ownerId, categoryId, page, count, and the defaults request page 0 with at most 20
            // items.
            return _privateRestApiService.TryGetAsync<PageableResponse<Document>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization, DocumentsApiCommand.GetDocuments,
                ownerId, categoryId, page, count), string.Empty);
        }

        /// <summary>
        /// Read document categories API method
        /// </summary>
        /// <param name="ownerId">Owner id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with List of document categories</returns>
        public Task<TryApiResult<List<DocumentCategory>>> GetDocumentCategories(string ownerId)
        {
            // The command is named as a tree, but the result is deserialized as a flat List of
            // DocumentCategory.
            return _privateRestApiService.TryGetAsync<List<DocumentCategory>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization, DocumentsApiCommand.GetDocumentCategoriesTree,
                ownerId), string.Empty);
        }
    }
}
