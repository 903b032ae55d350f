/*
 * Internal to the assembly, since it has no access modifier. It carries an association type and
 * id, a building id and a debt amount as a double.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
    class DebtorsViewModelParameter
    {
        public AssociationsType AssociationType { get; set; }
        public string AssociationId { get; set; }
        public string BuildingId { get; set; }
        public double Debt { get; set; }
    }
}
