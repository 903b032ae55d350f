/*
 * Checks the tenant helpers: the second line under a name, the apartment status text, the tenant
 * ordering and who may open an unregistered application. It also checks the period picker and the
 * detailed finance report for each payment direction. The constructor syncs the home first, so
 * association "as1" is known to the services the report view model calls. Expected texts are built
 * from the same Translator keys the helpers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Comparers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Finance;
using Xunit;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     The tenants' second line and order, and the finance report's period and direction.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class TenantsAndFinanceRulesTests
    {
        private readonly PublicationsHost _host = new PublicationsHost();

        /// <summary>
        /// Gives the backend the user's addresses before each test, as the money jobs do.
        /// </summary>
        public TenantsAndFinanceRulesTests() => MoneyJobsTests.SyncHome(_host.Backend);

        [Fact]
        public void TenantLine_SaysTheRole_OrWhoseStepIsAwaited()
        {
            // A shorthand for Translator lookups, so each expected string uses the same keys as
            // the helper.
            string Role(string key) => Translator.GetText(key);

            // An active, approved user gets the bare role.
            Assert.Equal(Role("OwnerString"), TenantSecondLineHelper.GetTenantSecondLine(RegistrationStatus.ACTIVE, RoleInApartment.OWNER, ApartmentStatus.APPROVED));
            // The same role is wrapped in a waiting text that differs for an unregistered invitee,
            // an invited user and a pending request.
            Assert.Equal(string.Format(Role("WaitingForApprovalInviteNotRegisteredString"), Role("TenantString")),
                TenantSecondLineHelper.GetTenantSecondLine(RegistrationStatus.REGISTRATION, RoleInApartment.TENANT, ApartmentStatus.APPROVED));
            Assert.Equal(string.Format(Role("WaitingForApprovalInviteString"), Role("HabitantString")),
                TenantSecondLineHelper.GetTenantSecondLine(RegistrationStatus.ACTIVE, RoleInApartment.HABITANT, ApartmentStatus.INVITED));
            Assert.Equal(string.Format(Role("WaitingForApprovalRequestString"), Role("OwnerString")),
                TenantSecondLineHelper.GetTenantSecondLine(RegistrationStatus.ACTIVE, RoleInApartment.OWNER, ApartmentStatus.PENDING));
            Assert.Equal(string.Format(Role("NotApprovedInviteString"), Role("TenantString")),
                UserApartmentStatusHelper.GetUserApartmentStatusText(RoleInApartment.TENANT, ApartmentStatus.INVITED));
            // An approved apartment gives no status text.
            Assert.Equal(string.Empty, UserApartmentStatusHelper.GetUserApartmentStatusText(RoleInApartment.TENANT, ApartmentStatus.APPROVED));
        }

        [Fact]
        public void Tenants_OwnProfileFirstThenByName_AndOnlyAnEditorSeesAnUnregisteredApplication()
        {
            var tenants = new[]
            {
                new TenantPOCO(new Tenant { ApplicationId = "b", UserId = "u2", FirstName = "Olga", PhoneNumber = "+380501", ApartmentStatus = ApartmentStatus.APPROVED }, true),
                new TenantPOCO(new Tenant { ApplicationId = "a", UserId = "u1", FirstName = "Anna", LastName = "Bilyk", ApartmentStatus = ApartmentStatus.NotRegistered }, true)
            }.ToList();
            tenants.Sort(TenantComparer.Instance);

            // With a last name, FullName joins the first and last names. Without one, it is the
            // first name, a comma and the phone number.
            Assert.Equal(new[] { "Anna Bilyk", "Olga, +380501" }, tenants.Select(x => x.FullName));

            // An unregistered application is visible only when viewing is allowed. An approved
            // tenant's is not shown even when allowed.
            tenants[0].SetCanViewApplication(false);
            Assert.False(tenants[0].ViewApplication);
            tenants[0].SetCanViewApplication(true);
            Assert.True(tenants[0].ViewApplication);
            tenants[1].SetCanViewApplication(true);
            Assert.False(tenants[1].ViewApplication);
        }

        [Fact]
        public void Period_IsOrderedWhicheverDateComesFirst_AndEndsAtTheEndOfTheDay()
        {
            var period = Mvx.IoCProvider.IoCConstruct<SelectPeriodAssociationsViewModel>();
            period.Prepare(new ViewModelParameter(new PeriodParameter { StartDate = DateTime.Today.AddMonths(-1), EndDate = DateTime.Today }));

            // The first date sets only the start; the end stays null until a second date is
            // picked.
            period.Date1ChangedCommand.Execute(new DateTime(2024, 5, 20, 0, 0, 0, DateTimeKind.Local));
            Assert.Equal(new DateTime(2024, 5, 20), period.PeriodFrom);
            Assert.Null(period.PeriodTo);

            // A second date earlier than the first makes the earlier date the start and the later
            // one the end. The end is set to 23:59:59 so it covers that whole day.
            period.Date2ChangedCommand.Execute(new DateTime(2024, 5, 3, 0, 0, 0, DateTimeKind.Local));
            Assert.Equal(new DateTime(2024, 5, 3), period.PeriodFrom);
            Assert.Equal(new DateTime(2024, 5, 20, 23, 59, 59), period.PeriodTo);
            // A default report period starts one month before today.
            Assert.Equal(DateTime.Today.AddMonths(-1), new FinancialReportPeriodPOCO().StartDate);
        }

        [Fact]
        public async Task DetailedReport_DebitReadsTheExpenses_CreditTheIncome_AndTagsEachArticle()
        {
            // Expenses answer the debit report with 900, and income answers the credit report with
            // 50, so each direction reads its own amount.
            _host.Backend.Answer("/GetExpenseReport/", new DetailedReport { Amount = 900, Details = new List<DetailReportItem> { new() { FlowItemId = "cleaning", Amount = 900 } } });
            _host.Backend.Answer("/GetIncomeReport/", new DetailedReport { Amount = 50, Details = new List<DetailReportItem>() });

            foreach (var direction in new[] { PaymentDirection.DEBIT, PaymentDirection.CREDIT })
            {
                // A new view model for each direction, so nothing is carried over from the
                // previous pass.
                var report = Mvx.IoCProvider.IoCConstruct<DetailedReportAssociationsViewModel>();
                report.Prepare(new ViewModelParameter(new DetailedReportParameter { AssociationId = "as1", PaymentDirection = direction, FinancialReportPeriod = new FinancialReportPeriodPOCO() }));
                await report.Initialize();
                // The test waits for the articles to appear rather than relying on Initialize
                // having finished loading.
                await MoneyJobsTests.Until(() => report.ArticlesItemsSource != null);

                Assert.Equal(direction == PaymentDirection.DEBIT ? 900 : 50, report.DirectionAmount);
                // Every article is tagged with the direction the report was opened for.
                Assert.All(report.ArticlesItemsSource, x => Assert.Equal(direction, x.PaymentDirection));
            }
        }
    }
}
