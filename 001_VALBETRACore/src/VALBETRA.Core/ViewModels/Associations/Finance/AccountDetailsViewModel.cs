/*
 * Shows the account details list passed as the navigation parameter. Once Prepare has run, a
 * missing value leaves an empty list instead of null.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    /// <summary>
    /// The association's money by account, opened from the finance report.
    /// </summary>
    public class AccountDetailsViewModel : BaseViewModel
    {
        public List<AccountDetail> AccountDetails { get; private set; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            AccountDetails = parameter.Deserialize<List<AccountDetail>>() ?? new List<AccountDetail>();
        }
    }
}
