/*
 * Like BillOperationsViewModelParameter but with a list of BillTypeDetail. An empty or null list
 * is not rejected here.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities
{
    public class PayMultipleViewModelParameter
    {
        public string AssociationId { get; set; }
        public string ApartmentId { get; set; }
        public List<BillTypeDetail> BillTypeDetails { get; set; }
    }
}
