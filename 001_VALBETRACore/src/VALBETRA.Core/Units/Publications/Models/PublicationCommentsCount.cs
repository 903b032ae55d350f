/*
 * Pairs a publication ID with its comment count; it has no JSON attributes.
 */
namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationCommentsCount
    {
        public string PublicationId { get; set; }

        public int Count { get; set; }
    }
}
