/*
 * Pairs an association id with one Bill object.
 */
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities
{
    public class UtilitiesApartmentsViewModelParameter
    {
        public string AssociationId { get; set; }
        public Bill Bill { get; set; }
    }
}
