/*
 * Holds apartment and association ids, an active-apartment flag, a BillApartment record and a
 * receipt name, as plain settable properties.
 */
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities
{
    public class UtilitiesViewModelParameter
    {
        public bool IsActiveApartment { get; set; }
        public string ApartmentId { get; set; }
        public string AssociationId { get; set; }
        public BillApartment BillApartment { get; set; }
        public string ReceiptName { get; set; }
    }
}
