/*
 * Shows one debtor passed as the navigation parameter, using its apartment name as the title and
 * wrapping each of its debts in a DebtorDetailItem. A missing debtor or debt list leaves an empty
 * item list.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    /// <summary>
    /// A debtor's apartment with its debts by resource, opened from the debtors list.
    /// </summary>
    public class DebtorDetailsViewModel : BaseViewModel
    {
        public Debtor Debtor { get; private set; }

        public List<DebtorDetailItem> DebtItems { get; private set; }

        public override string Title => Debtor?.ApartmentName;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            Debtor = parameter.Deserialize<Debtor>();
            DebtItems = Debtor?.Debts?.Select(x => new DebtorDetailItem(x)).ToList() ?? new List<DebtorDetailItem>();
        }
    }
}
