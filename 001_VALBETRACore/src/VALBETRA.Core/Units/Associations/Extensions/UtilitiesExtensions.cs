/*
 * Extension methods over payment data. One recomputes each pay detail's Selection from its flow
 * items and totals the selected amounts, one flattens pay details into name and amount entries,
 * and three CanPayMultiple overloads tell whether a bill, one of its apartments, or one type
 * detail has any payment system attached. The total method writes Selection on its inputs, so it
 * must run before code that reads Selection on details with flow items.
 */
using Extend;
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class UtilitiesExtensions
    {
        /// <summary>
        /// Sets Selection on each detail that has flow items, then adds the CustomAmount of every
        /// selected flow item to the CustomAmount of each detail that has no items and is already
        /// Selected. A null list gives 0. For example, with detail A having items (selected 10,
        /// unselected 5) and detail B having no items, marked Selected, with amount 7, A becomes
        /// PartiallySelected and the total is 10 + 7 = 17.
        /// </summary>
        public static double GetPayTypeDetailTotalAmount(this List<PayTypeDetailPOCO> payDetails)
        {
            var payDetailsWithFlowItems = payDetails?.Where(x => x.PayFlowItems != null).ToList();

            // A detail whose items are all unselected and payable becomes Unselected. If an
            // unselected item can't be paid, none of the three rules matches and the previous
            // Selection stays.
            payDetailsWithFlowItems?
                .Where(x => x.PayFlowItems.All(a => !a.IsSelected && a.CanPay))
                .ForEach(x => x.Selection = SelectType.Unselected);

            // An empty item list satisfies both this All check and the previous one, so such a
            // detail ends as Selected.
            payDetailsWithFlowItems?.Where(x => x.PayFlowItems.All(a => a.IsSelected)).ForEach(x =>
                x.Selection = SelectType.Selected);
            // This is the mixed case: at least one selected and one unselected item. It can't hold
            // together with either earlier rule, so the order of the three passes only matters for
            // empty item lists.
            payDetailsWithFlowItems?.Where(x =>
                    x.PayFlowItems.FirstOrDefault(a => a.IsSelected) != null && x.PayFlowItems.FirstOrDefault(b => !b.IsSelected) != null)
                .ForEach(x => x.Selection = SelectType.PartiallySelected);


            // A detail with flow items contributes only through its selected items' CustomAmount;
            // its own CustomAmount is not added.
            return (payDetailsWithFlowItems?.SelectMany(x => x.PayFlowItems).Where(x => x.IsSelected).Sum(x => x.CustomAmount) ?? 0) +
                   (payDetails?.Where(x => x.PayFlowItems == null && x.Selection == SelectType.Selected).Sum(x => x.CustomAmount) ?? 0);
        }

        /// <summary>
        /// Details whose GetPayItem() returns null are dropped. A detail with flow items becomes a
        /// parent entry holding one child per selected item with a positive amount; any other
        /// detail becomes a single entry. A null list throws at the foreach.
        /// </summary>
        public static List<SimplePayDetails> GetSimplePayDetails(
            this List<PayTypeDetailPOCO> payDetails)
        {
            var payDetailsList = new List<SimplePayDetails>();
            foreach (var payTypeDetail in payDetails)
            {
                if (payTypeDetail.GetPayItem() == null) continue;
                if (payTypeDetail.PayFlowItems != null)
                {
                    var item = new SimplePayDetails
                    {
                        Name = payTypeDetail.Name,
                        Details = payTypeDetail.PayFlowItems
                            .Where(x => x.IsSelected && x.CustomAmount > 0).Select(x =>
                                new SimplePayDetails {Name = x.Name, Amount = x.CustomAmount})
                            .ToList()
                    };

                    payDetailsList.Add(item);
                }
                else
                {
                    // Unlike the total above, a detail without flow items is included whatever its
                    // Selection is.
                    payDetailsList.Add(new SimplePayDetails
                        {Name = payTypeDetail.Name, Amount = payTypeDetail.CustomAmount});
                }
            }

            return payDetailsList;
        }

        /// <summary>
        /// True when any type detail of any apartment has non-empty PaymentSystems, either on one
        /// of its flow items or, for a type detail with no flow items, on itself. A null bill, null
        /// Apartments or no type details at all give false.
        /// </summary>
        public static bool CanPayMultiple(this Bill bill)
        {
            if (bill?.Apartments == null)
                return false;
            // The query is deferred, so each Any below walks the apartments again.
            var typesDetails = bill.Apartments.Where(x => x.TypeDetails != null).SelectMany(x => x.TypeDetails);
            if (!typesDetails.Any())
                return false;
            if (typesDetails.Where(x => x.FlowItemDetails != null).SelectMany(x => x.FlowItemDetails)
                .Any(x => !x.PaymentSystems.IsNullOrEmpty()))
                return true;
            // A type detail that has flow items is not checked for its own PaymentSystems here;
            // only its items were checked above.
            if (typesDetails.Where(x => x.FlowItemDetails == null).Any(x => !x.PaymentSystems.IsNullOrEmpty()))
                return true;


            return false;
        }

        /// <summary>
        /// Applies the same rule as the Bill overload to one apartment's type details; null or
        /// empty TypeDetails give false.
        /// </summary>
        public static bool CanPayMultiple(this BillApartment billApartment)
        {
            if (billApartment?.TypeDetails == null)
                return false;
            var typesDetails = billApartment.TypeDetails;
            if (!typesDetails.Any())
                return false;
            if (typesDetails.Where(x => x.FlowItemDetails != null).SelectMany(x => x.FlowItemDetails)
                .Any(x => !x.PaymentSystems.IsNullOrEmpty()))
                return true;
            if (typesDetails.Where(x => x.FlowItemDetails == null).Any(x => !x.PaymentSystems.IsNullOrEmpty()))
                return true;


            return false;
        }

        /// <summary>
        /// Without flow items, the detail's own PaymentSystems decide. With flow items, only the
        /// items count, so an empty item list gives false even if the detail itself has payment
        /// systems.
        /// </summary>
        public static bool CanPayMultiple(this BillTypeDetail billTypeDetail)
        {
            if (billTypeDetail == null)
                return false;
            if (billTypeDetail.FlowItemDetails == null)
                return !billTypeDetail.PaymentSystems.IsNullOrEmpty();
            if (billTypeDetail.FlowItemDetails.Any(x => !x.PaymentSystems.IsNullOrEmpty()))
                return true;
            return false;
        }
    }
}
