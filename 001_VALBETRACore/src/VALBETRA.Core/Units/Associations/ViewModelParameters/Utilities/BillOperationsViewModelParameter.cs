/*
 * Names an association and an apartment by id and carries one BillTypeDetail.
 * PayMultipleViewModelParameter carries a list instead.
 */
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities
{
    public class BillOperationsViewModelParameter
    {
        public string AssociationId { get; set; }
        public string ApartmentId { get; set; }
        public BillTypeDetail BillTypeDetail { get; set; }
    }
}
