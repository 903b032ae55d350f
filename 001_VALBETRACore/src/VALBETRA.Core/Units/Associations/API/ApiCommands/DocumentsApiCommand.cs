/*
 * Names the two document requests; the interface's category call is GetDocumentCategories.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum DocumentsApiCommand
    {
        GetDocumentCategoriesTree,

        GetDocuments
    }
}
