/*
 * Checks the money rules of utility bills. The Flow and Type helpers build bill details that share
 * one payment-system list. These details are either wrapped in PayTypeDetailPOCO, to test totals,
 * selection and pay items, or put into BillApartment and Bill objects, to test CanPayMultiple. The
 * last test passes a whole bill to PayMultipleApartmentsViewModel through Prepare and toggles
 * apartments with their select commands. xUnit builds a new instance for each test, so _host is
 * constructed again before every test.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using MvvmCross;
using Xunit;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     The money rules of the utilities: a negative amount is a debt, only what has a payment system can be paid,
    ///     and the sum to pay is the sum of what is selected.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class UtilitiesRulesTests
    {
        /// <summary>
        /// Every payable flow and flow-less type gets this same list instance, so changing its
        /// contents would change every detail built here.
        /// </summary>
        private static readonly List<PaymentSystemType> LiqPay = new() { PaymentSystemType.LIQPAY };

        private readonly PublicationsHost _host = new PublicationsHost();

        /// <summary>
        /// Id and Name both take id, so a test can find a flow by either one. With payable false,
        /// PaymentSystems stays null, which is how the tests build a flow that cannot be paid.
        /// </summary>
        internal static BillFlowItemDetail Flow(string id, double amount, bool payable = true) =>
            new() { Id = id, Name = id, Amount = amount, PaymentSystems = payable ? LiqPay : null };

        /// <summary>
        /// A type without flows carries the payment systems itself. A type with flows has null
        /// PaymentSystems, so its payability comes only from its flows. For example, Type(GAS, -5,
        /// Flow("x", -5, false)) has no payment system anywhere.
        /// </summary>
        internal static BillTypeDetail Type(UtilityType type, double amount, params BillFlowItemDetail[] flows) =>
            new()
            {
                Type = type, Name = type.ToString(), Amount = amount,
                PaymentSystems = flows.Length == 0 ? LiqPay : null,
                FlowItemDetails = flows.Length == 0 ? null : flows.ToList()
            };

        [Fact]
        public void TotalAmount_SumsTheSelectedDebts_AndMarksPartlySelectedTypes()
        {
            // Gas is a debt of 100.5, heating is a debt of 70 split into flows of -50 and -20, and
            // hot water is overpaid by 30.
            var details = new List<PayTypeDetailPOCO>
            {
                new(Type(UtilityType.GAS, -100.5)),
                new(Type(UtilityType.HEATING, -70, Flow("a", -50), Flow("b", -20))),
                new(Type(UtilityType.HOT_WATER, 30))
            };

            // 170.5 = 100.5 + 50 + 20. Debts count as positive sums, and the overpaid 30 adds
            // nothing. The last argument is the number of decimal places xUnit compares.
            Assert.Equal(170.5, details.GetPayTypeDetailTotalAmount(), 3);

            details[1].PayFlowItems[1].IsSelected = false;
            // Dropping flow b removes its 20: 170.5 - 20 = 150.5. Heating becomes partly selected,
            // and hot water, which has no debt, counts as unselected.
            Assert.Equal(150.5, details.GetPayTypeDetailTotalAmount(), 3);
            Assert.Equal(SelectType.PartiallySelected, details[1].Selection);
            Assert.Equal(SelectType.Unselected, details[2].Selection);

            details[1].PayFlowItems[0].IsSelected = false;
            // The result is ignored. The total is computed again so that Selection is read after
            // both heating flows are turned off.
            details.GetPayTypeDetailTotalAmount();
            Assert.Equal(SelectType.Unselected, details[1].Selection);
        }

        [Fact]
        public void PayItems_KeepOnlySelectedPositiveAmounts_ByFlowItem()
        {
            // Flow a is a debt of 50, flow b is overpaid by 20, and gas has only a positive
            // amount.
            var heating = new PayTypeDetailPOCO(Type(UtilityType.HEATING, -70, Flow("a", -50), Flow("b", 20)));
            var gas = new PayTypeDetailPOCO(Type(UtilityType.GAS, 10));

            var item = heating.GetPayItem();

            // A type with nothing owed yields no pay item at all.
            Assert.Null(gas.GetPayItem());
            // Only the debt flow a stays, and the overpaid flow b is dropped.
            Assert.Equal(new[] { "a" }, item.FlowItemDetails.Select(x => x.Id));
            // The pay item holds the debt as a positive amount: -50 becomes 50.
            Assert.Equal(50, item.FlowItemDetails[0].Amount);
            var summary = new List<PayTypeDetailPOCO> { heating, gas }.GetSimplePayDetails();
            // Gas drops out of the summary, leaving one entry whose single detail is flow a.
            Assert.Equal("a", Assert.Single(summary).Details.Single().Name);
        }

        [Fact]
        public void CanPayMultiple_NeedsAPaymentSystemOnATypeOrOnOneOfItsFlowItems()
        {
            // The unpayable apartment's type has a flow, so the type itself has no payment system,
            // and its only flow is built unpayable. The payable apartment adds flow y, which has
            // LiqPay.
            var unpayable = new BillApartment { TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -5, Flow("x", -5, false)) } };
            var payable = new BillApartment { TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -5, Flow("x", -5, false), Flow("y", -1)) } };

            Assert.False(unpayable.CanPayMultiple());
            Assert.True(payable.CanPayMultiple());
            // A bill can be paid as a whole when at least one of its apartments can.
            Assert.False(new Bill { Apartments = new List<BillApartment> { unpayable } }.CanPayMultiple());
            Assert.True(new Bill { Apartments = new List<BillApartment> { unpayable, payable } }.CanPayMultiple());
            Assert.True(Type(UtilityType.GAS, -1).CanPayMultiple());
            // A null type detail gives false instead of throwing.
            Assert.False(((BillTypeDetail)null).CanPayMultiple());
        }

        [Fact]
        public void PaySeveral_TotalFollowsTheApartmentsSelection_AndAnApartmentWithoutPaymentIsNeverSelected()
        {
            // Apartment 1 owes 40 + 60 = 100 and apartment 2 owes 25. Apartment 3 owes 9, but its
            // only flow has no payment system.
            var bill = new Bill
            {
                Apartments = new List<BillApartment>
                {
                    new() { Id = "ap1", Name = "1", TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -40), Type(UtilityType.HEATING, -60, Flow("h1", -60)) } },
                    new() { Id = "ap2", Name = "2", TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -25) } },
                    new() { Id = "ap3", Name = "3", TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -9, Flow("x", -9, false)) } }
                }
            };
            // IoCConstruct fills the view model's constructor dependencies from the current
            // MvvmCross container.
            var pay = Mvx.IoCProvider.IoCConstruct<PayMultipleApartmentsViewModel>();
            pay.Prepare(new ViewModelParameter(new UtilitiesApartmentsViewModelParameter { AssociationId = "as1", Bill = bill }));

            // 100 + 25 = 125. Apartment 3's 9 is left out because it cannot be paid, and it starts
            // unselected.
            Assert.Equal(125, pay.TotalAmount, 3);
            Assert.Equal(SelectType.Unselected, pay.ManagedItemsSource[2].Selection);

            pay.ManagedItemsSource[0].SelectCommand.Execute(null);
            // Toggling apartment 1 off leaves only apartment 2's 25.
            Assert.Equal(25, pay.TotalAmount, 3);

            pay.ManagedItemsSource[2].SelectCommand.Execute(null);
            pay.ManagedItemsSource[0].SelectCommand.Execute(null);
            // Selecting apartment 3 changes nothing. After apartment 1 is toggled back on, the
            // total is 125 again and apartment 3 is still unselected.
            Assert.Equal(125, pay.TotalAmount, 3);
            Assert.Equal(SelectType.Unselected, pay.ManagedItemsSource[2].Selection);
        }
    }
}
