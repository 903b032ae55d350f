/*
 * Pairs a publication ID with its updated answer data; it has no JSON attributes.
 */
using VALBETRA.Core.Units.Publications.DTO;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class UpdatePublicationAnswers
    {
        public string PublicationId { get; set; }

        public PublicationAnswersData AnswersData { get; set; }
    }
}
