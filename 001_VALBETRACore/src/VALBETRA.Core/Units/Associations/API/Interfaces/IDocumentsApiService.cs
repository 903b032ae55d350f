/*
 * Reads documents for an owner id: the category list, and a page of documents in one category,
 * page 0 of 20 by default.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IDocumentsApiService
    {
        Task<TryApiResult<PageableResponse<Document>>> GetDocuments(string ownerId, string categoryId, int page = 0, int count = 20);
        Task<TryApiResult<List<DocumentCategory>>> GetDocumentCategories(string ownerId);
    }
}
