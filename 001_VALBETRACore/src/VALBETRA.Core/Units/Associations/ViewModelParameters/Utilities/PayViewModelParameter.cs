/*
 * Carries an amount as a double, association and apartment ids, a list of PaymentSystemType
 * values, a utility type, a flow item id and a name. No field is validated.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities
{
    public class PayViewModelParameter
    {
        public string AssociationId { get; set; }
        public string ApartmentId { get; set; }
        public double Amount { get; set; }
        public List <PaymentSystemType> PaymentSystems { get; set; }
        public UtilityType UtilityType { get; set; }
        public string FlowItemId { get; set; }
        public string Name { get; set; }
    }
}
