/*
 * Builds one debt row for display, either from separate values or by copying a DebtItem.
 */
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DebtorDetailItem
    {
        public DebtorDetailItem(UtilityType utilityType, double debtValue, AssociationsType associationsType, string resourceName)
        {
            UtilityType = utilityType;
            // When no resource name is given, the name comes from ResourceTypeConverter for the
            // utility and association type.
            ResourceName = resourceName ?? ResourceTypeConverter.ResourceNameString(utilityType, associationsType);
            Debt = debtValue;
        }

        /// <summary>
        /// Copies the three fields as they are; a null debtItem throws NullReferenceException.
        /// </summary>
        public DebtorDetailItem(DebtItem debtItem)
        {
            UtilityType = debtItem.UtilityType;
            ResourceName = debtItem.Name;
            Debt = debtItem.Debt;
        }

        public UtilityType UtilityType { get; set; }

        public string ResourceName { get; set; }

        public double Debt { get; set; }
    }
}
