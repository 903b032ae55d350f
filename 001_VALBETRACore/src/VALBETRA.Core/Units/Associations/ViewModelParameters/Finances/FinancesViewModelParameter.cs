/*
 * Carries an association with its active flag, a building id, a FinancesReport and a FinancesEmpty
 * flag. Nothing enforces that FinancesEmpty agrees with Report.
 */
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
    public class FinancesViewModelParameter
    {
        public bool IsActiveAssociation { get; set; }
        public Association Association { get; set; }
        public string BuildingId { get; set; }
        public bool FinancesEmpty { get; set; }
        public FinancesReport Report { get; set; }
    }
}
