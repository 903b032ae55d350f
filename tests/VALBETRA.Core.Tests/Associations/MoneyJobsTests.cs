using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Models.TariffInformation;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Core.ViewModels.Associations.Tariff;
using VALBETRA.Core.ViewModels.Associations.Tenants;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using Xunit;
using static VALBETRA.Core.Tests.Associations.UtilitiesRulesTests;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     One test a job of the home's money: each view model is built by the container and runs on the real services
    ///     down to the REST calls, which <see cref="FakeBackend" /> answers; the screens it opens are recorded.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class MoneyJobsTests : IMvxViewPresenter
    {
        private readonly PublicationsHost _host = new PublicationsHost();
        private readonly List<IMvxViewModel> _shown = new();
        private Func<IMvxViewModel, Task> _onShow = _ => Task.CompletedTask;

        public MoneyJobsTests()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(this);
            SyncHome(_host.Backend);
        }

        /// <summary>The user's association "as1" with the apartment "ap1", owned and approved.</summary>
        internal static void SyncHome(FakeBackend backend)
        {
            backend.Answer("/GetUserAddresses", new UserCards
            {
                Cards = new List<Card>
                {
                    new()
                    {
                        Association = new Association
                        {
                            Id = "as1", Name = "Home", Type = AssociationsType.HOUSING_COOP,
                            Apartments = new List<Apartment>
                            {
                                new() { ApartmentId = "ap1", BuildingId = "b1", FullName = "Apt 1", Pan = "77", Size = 50, Status = ApartmentStatus.APPROVED, RoleInApartment = RoleInApartment.OWNER }
                            }
                        }
                    }
                }
            });
            PublicationsHost.Resolve<IUserAddressService>().SyncUserAddresses(false).GetAwaiter().GetResult();
        }

        public async Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            _shown.Add(viewModel);
            await _onShow(viewModel);
            return true;
        }

        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);

        internal static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(10);
            Assert.True(condition());
        }

        private static T Build<T>(object parameter) where T : BaseViewModel
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct<T>();
            viewModel.Prepare(new ViewModelParameter(parameter));
            return viewModel;
        }

        private static Task Run(ICommand command, object parameter = null) => ((IMvxAsyncCommand)command).ExecuteAsync(parameter);

        private T Shown<T>() => Assert.IsType<T>(_shown.Last());

        private object Sent(string command) => _host.Backend.Calls.Last(x => x.Url.Contains($"/{command}")).Request;

        private static ApartmentParameter Apartment1 => new() { IsActiveApartment = true, ApartmentId = "ap1", AssociationId = "as1", BuildingId = "b1" };

        private static Bill TwoApartments() => new()
        {
            Total = -65, ReceiptName = "r",
            Apartments = new List<BillApartment>
            {
                new() { Id = "ap1", Name = "1", Amount = -40, TypeDetails = new List<BillTypeDetail> { Type(UtilityType.GAS, -40) } },
                new() { Id = "ap2", Name = "2", Amount = -25, TypeDetails = new List<BillTypeDetail> { Type(UtilityType.HEATING, -25, Flow("h", -25)) } }
            }
        };

        [Fact]
        public async Task Utilities_ApartmentsBillThenItsOperationsAndTheirDetails()
        {
            var apartments = Build<UtilitiesApartmentsViewModel>(new UtilitiesApartmentsViewModelParameter { AssociationId = "as1", Bill = TwoApartments() });
            Assert.True(apartments.CanPayMultiple);
            await apartments.SelectionChangedCommand.ExecuteAsync(apartments.ItemsSource[0]);

            var bill = Shown<UtilitiesViewModel>();
            Assert.Equal(-40, bill.TotalAmount);
            _host.Backend.Answer("/GetBillOperations/", new PageableResponse<BillOperation>
            {
                Content = new List<BillOperation> { new() { Id = "pay1", Type = RentOperationType.PAYMENT, DetailsAvailable = true }, new() { Id = "acc1", Type = RentOperationType.ACCRUAL, DetailsAvailable = true } }
            });
            _host.Backend.Answer("/GetPaymentDetails/", new PaymentDetails { Comment = "April" });
            _host.Backend.Answer("/GetAccrualDetails/", JObject.Parse("{\"total\": 40}"));
            await bill.SelectionChangedCommand.ExecuteAsync(bill.ManagedItemsSource[0]);

            var operations = Shown<BillOperationsViewModel>();
            await operations.ReloadCommand.ExecuteAsync();
            await operations.SelectionChangedCommand.ExecuteAsync(operations.ManagedItemsSource[0]);
            Assert.Equal("April", Shown<PaymentDetailsViewModel>().PaymentDetails.Comment);
            await operations.SelectionChangedCommand.ExecuteAsync(operations.ManagedItemsSource[1]);
            Assert.Equal(40, (int)Shown<AccrualDetailsViewModel>().AccrualDetails.Values["total"]);

            var handler = (BaseSocketHandler)Activator.CreateInstance(typeof(BillOperation).Assembly.GetType("VALBETRA.Core.Handlers.Associations.RentOperationAddedHandler"), true);
            await handler.HandleMessageAsync(new SocketResponseData { Data = JToken.FromObject(new BillOperation { Id = "new" }) });
            Assert.Equal("new", operations.ManagedItemsSource[0].Id);
        }

        [Fact]
        public async Task Receipts_PrintingOnPaperIsSwitchedForOneApartmentAndForAll()
        {
            var single = Build<ReceiptSingleApartmentViewModel>(new ApartmentPrintPaperReceipt { ApartmentId = "ap1" });
            single.PrintPaperReceipt = true;
            await Until(() => _host.Backend.Calls.Any(x => x.Url.Contains("/PrintPaperReceipt/ap1")));

            var all = Build<ReceiptMultipleApartmentViewModel>(new UtilitiesApartmentsViewModelParameter { AssociationId = "as1", Bill = TwoApartments() });
            _host.Backend.Answer("/PrintPaperReceiptForAll/", new object());
            all.PrintPaperReceipt = true;
            await Until(() => all.Apartments.All(x => x.PrintPaperReceipt && x.Enabled));
        }

        [Fact]
        public async Task Pay_OneApartment_OneItem_OrSeveral_OpensTheLiqPayPageOfTheServer()
        {
            _host.Backend.Answer("/PerformPayment/", new PerformPaymentResponse { Link = "https://pay.invalid/form" });

            var one = Build<PayApartmentViewModel>(new PayMultipleViewModelParameter { AssociationId = "as1", ApartmentId = "ap1", BillTypeDetails = TwoApartments().Apartments[0].TypeDetails });
            await Run(one.PayCommand);
            Assert.Equal("https://pay.invalid/form", Shown<LiqPayWebViewModel>().LiqPayUrl);
            Assert.Equal(40, ((Bill)Sent("PerformPayment/as1")).Apartments.Single().TypeDetails.Single().Amount);

            var item = Build<PayItemViewModel>(new PayViewModelParameter { AssociationId = "as1", ApartmentId = "ap1", Amount = -12.5, UtilityType = UtilityType.GAS, Name = "Gas" });
            await Run(item.PayCommand);
            Assert.Equal(12.5, ((Bill)Sent("PerformPayment/as1")).Apartments.Single().TypeDetails.Single().Amount);

            var several = Build<PayMultipleApartmentsViewModel>(new UtilitiesApartmentsViewModelParameter { AssociationId = "as1", Bill = TwoApartments() });
            several.ManagedItemsSource[1].SelectCommand.Execute(null);
            await Run(several.PayMultipleCommand);
            Assert.Equal(new[] { "ap1" }, ((Bill)Sent("PerformPayment/as1")).Apartments.Select(x => x.Id));
            Assert.Equal(3, _shown.OfType<LiqPayWebViewModel>().Count());
        }

        [Fact]
        public async Task Tenants_ListApproveAndInvite()
        {
            _host.Backend.Answer("/GetTenants/", new PageableResponse<Tenant> { Content = new List<Tenant> { new() { UserId = "u7", ApplicationId = "app7", FirstName = "Ira", ApartmentStatus = ApartmentStatus.PENDING } } });
            _host.Backend.Answer("/ApproveUser/", new NotApprovedUserResponse());
            _host.Backend.Answer("/CheckUser", new CheckUserResponse { UserId = "u9" });
            _host.Backend.Answer("/InviteUser", new NotApprovedUserResponse());

            var tenants = Build<TenantsListViewModel>(Apartment1);
            await tenants.ReloadCommand.ExecuteAsync();
            Assert.True(tenants.CanEditTenants);
            var ira = Assert.Single(tenants.ManagedItemsSource);
            ira.ApproveCommand.Execute(null);
            await Until(() => ira.ApartmentStatus == ApartmentStatus.APPROVED);

            await Run(tenants.AddTenantCommand);
            var invite = Shown<AddTenantsViewModel>();
            invite.Role = RoleInApartment.OWNER;
            invite.PhoneNumber = "671234567";
            await Run(invite.AddUserCommand);
            Assert.NotNull(Sent("InviteUser"));
        }

        [Fact]
        public async Task Finance_BuildingReportAccountsDebtorsPaymentsAndATransaction()
        {
            _host.Backend.Answer("/GetCommonReport/", new FinancesReport
            {
                Balance = 1000, Income = 300, Expense = 200, Debt = 55, IncomeDetailsAvailable = true, DebtDetailsAvailable = true,
                MoneyAccountDetails = new List<AccountDetail> { new() { Name = "Main", Amount = 900 }, new() { Name = "Cash", Amount = 100 } }
            });
            var association = PublicationsHost.Resolve<IUserAddressService>().GetAssociation("as1");
            var buildings = Build<FinancesSelectBuildingViewModel>(new FinancesViewModelParameter
            {
                Association = association, Report = new FinancesReport { AvailableBuildings = new List<IdNameObject> { new() { Id = "b1", Name = "Building 1" } } }
            });
            await buildings.SelectionChangedCommand.ExecuteAsync(buildings.ItemsSource[0]);

            var finance = Shown<FinanceAssociationViewModel>();
            await Until(() => finance.IsLoaded);
            Assert.Contains(_host.Backend.Calls, x => x.Url.Contains("/GetCommonReport/as1/b1"));
            Assert.Equal((300.0, 200.0, 55.0), (finance.CreditAmount, finance.DebitAmount, finance.CurrentDebtorsAmount));
            await Run(finance.OpenAccountDetailsCommand);
            Assert.Equal(2, Shown<AccountDetailsViewModel>().AccountDetails.Count);

            _host.Backend.Answer("/GetDebtorsList/", new PageableResponse<Debtor> { Content = new List<Debtor> { new() { ApartmentName = "12", Debt = 55, Debts = new List<DebtItem> { new() { Name = "Gas", Debt = 55 } } } } });
            await Run(finance.ShowDebtorsListCommand);
            var debtors = Shown<DebtorsListViewModel>();
            await Until(() => debtors.ManagedItemsSource?.Count == 1);
            await debtors.SelectionChangedCommand.ExecuteAsync(debtors.ManagedItemsSource[0]);
            Assert.Equal("Gas", Shown<DebtorDetailsViewModel>().DebtItems.Single().ResourceName);

            _host.Backend.Answer("/GetIncomeReportByFlowsItems/", new DetailedReportPageableResponse { TotalAmount = 300, Content = new List<DetailedReportByFlowsItems> { new() { Id = "t1", Amount = 300, DetailsAvailable = true } } });
            _host.Backend.Answer("/GetTransactionDetails/", new TransactionDetails { CompanyName = "Water Ltd" });
            var payments = Build<DetailedReportPaymentsViewModel>(new DetailReportByFlowItemParameter { AssociationId = "as1", FlowItemId = "f1", PaymentDirection = PaymentDirection.CREDIT, FinancialReportPeriod = new FinancialReportPeriodPOCO() });
            await payments.ReloadCommand.ExecuteAsync();
            await payments.SelectionChangedCommand.ExecuteAsync(payments.ItemsSource[0]);
            Assert.Equal("Water Ltd", Shown<TransactionDetailsViewModel>().TransactionDetails.CompanyName);
        }
    }
}
