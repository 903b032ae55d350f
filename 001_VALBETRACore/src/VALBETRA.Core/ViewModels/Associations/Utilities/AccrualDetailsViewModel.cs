/*
 * Shows the details of one accrual. Prepare deserializes the navigation parameter into
 * AccrualDetails. BillOperationsViewModel sends that parameter when the user picks an ACCRUAL
 * operation whose details are available.
 */
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    /// <summary>
    /// Прикладна модель для представлення деталей нарахування ЖКП
    /// </summary>
    public class AccrualDetailsViewModel : BaseViewModel
    {
        
        #region Calculation properties

        // <summary>
        /// Деталі нарахування
        /// </summary>
        public AccrualDetails AccrualDetails { get; set; }

        #endregion
        
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            AccrualDetails = parameter.Deserialize<AccrualDetails>();
        }
    }
}
