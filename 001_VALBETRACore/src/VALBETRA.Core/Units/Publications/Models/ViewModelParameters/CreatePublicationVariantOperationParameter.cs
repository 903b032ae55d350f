/*
 * Bundles a variant operation type with the variant, its ID and the owning publication ID, for
 * passing between view models.
 */
using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class CreatePublicationVariantOperationParameter
    {
        public VariantOperationType OperationType { get; set; }
        public string VariantId { get; set; }
        public Variant Variant { get; set; }
        public string PublicationId { get; set; }
    }
}
