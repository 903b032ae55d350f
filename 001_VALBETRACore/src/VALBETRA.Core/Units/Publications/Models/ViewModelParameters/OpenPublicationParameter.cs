/*
 * Wraps the publication that is handed over when a publication is opened.
 */
namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class OpenPublicationParameter
    {
        public Publication Publication { get; set; }
    }
}
