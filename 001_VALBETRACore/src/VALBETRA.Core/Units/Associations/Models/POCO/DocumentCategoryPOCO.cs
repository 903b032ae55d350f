/*
 * Wraps either a document or a document category so both can sit in one list. IsDocument tells
 * which was given, and the other property is null.
 */
using VALBETRA.Core.Units.Associations.Models.Documents;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class DocumentCategoryPOCO
    {
        public Document Document { get; }
        public DocumentCategory Category { get; }
        public bool IsDocument { get; }

        public DocumentCategoryPOCO(Document document)
        {
            Document = document;
            IsDocument = true;
        }

        public DocumentCategoryPOCO(DocumentCategory category)
        {
            Category = category;
        }
    }
}
