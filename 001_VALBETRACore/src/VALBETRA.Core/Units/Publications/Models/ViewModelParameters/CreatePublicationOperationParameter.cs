/*
 * Passes an operation type, a publication type and a publication as public fields, not properties.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class CreatePublicationOperationParameter
    {
        public OperationType OperationType;
        public PublicationsType PublicationsType;
        public Publication Publication;
    }
}
