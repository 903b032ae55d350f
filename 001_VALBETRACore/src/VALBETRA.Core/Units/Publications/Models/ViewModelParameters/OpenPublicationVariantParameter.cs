/*
 * Carries one variant with its publication ID, its vote percentage and three poll-state flags:
 * voted, can answer and finished.
 */
namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class OpenPublicationVariantParameter
    {
        public string PublicationId { get; set; }
        public Variant Variant { get; set; }
        public double Percents { get; set; }
        public bool IsVoted { get; set; }
        public bool CanAnswerPoll { get; set; }
        public bool IsPollFinished { get; set; }
    }
}
