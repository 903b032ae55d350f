/*
 * Runs the money-related screens end to end: each view model is built by the container, and the
 * fake backend answers its REST calls. The test class registers itself as the IMvxViewPresenter,
 * so any navigation lands in Show and is recorded in _shown for Shown<T> to inspect. The
 * constructor syncs the user's addresses first, so the services already know association "as1" and
 * apartment "ap1". Until waits for results that commands produce in the background, and Sent reads
 * the last request body sent to a given URL.
 */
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
        /// <summary>
        /// Field initializers run before the constructor body, so the host and its Backend already
        /// exist when the constructor registers the presenter and syncs addresses.
        /// </summary>
        private readonly PublicationsHost _host = new PublicationsHost();
        /// <summary>
        /// Every view model passed to Show, in order; Shown&lt;T&gt; reads only the last one.
        /// </summary>
        private readonly List<IMvxViewModel> _shown = new();
        /// <summary>
        /// Awaited inside Show so a test can act on a view model when it is shown. The default
        /// completes at once.
        /// </summary>
        private Func<IMvxViewModel, Task> _onShow = _ => Task.CompletedTask;

        public MoneyJobsTests()
        {
            // Registered so that navigation from the view models reaches Show on this instance.
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(this);
            SyncHome(_host.Backend);
        }

        /// <summary>The user's association "as1" with the apartment "ap1", owned and approved.</summary>
        internal static void SyncHome(FakeBackend backend)
        {
            // One card: association "as1" with apartment "ap1", owned by the user and approved.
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
            // Blocks on the sync because it is called from constructors, which cannot await.
            PublicationsHost.Resolve<IUserAddressService>().SyncUserAddresses(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Records the view model before awaiting the hook, so both the hook and Shown&lt;T&gt; see
        /// it. Returning true reports the navigation as done.
        /// </summary>
        public async Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            _shown.Add(viewModel);
            await _onShow(viewModel);
            return true;
        }

        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);

        /// <summary>
        /// Polls up to 200 times at 10 ms, then asserts once more, so a condition still false after
        /// about two seconds fails the test.
        /// </summary>
        internal static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(10);
            Assert.True(condition());
        }

        /// <summary>
        /// IoCConstruct supplies the constructor dependencies. The parameter is wrapped in
        /// ViewModelParameter, the form Prepare takes.
        /// </summary>
        private static T Build<T>(object parameter) where T : BaseViewModel
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct<T>();
            viewModel.Prepare(new ViewModelParameter(parameter));
            return viewModel;
        }

        /// <summary>
        /// The cast lets the test await the command; a command that is not an IMvxAsyncCommand
        /// throws InvalidCastException.
        /// </summary>
        private static Task Run(ICommand command, object parameter = null) => ((IMvxAsyncCommand)command).ExecuteAsync(parameter);

        private T Shown<T>() => Assert.IsType<T>(_shown.Last());

        /// <summary>
        /// Finds the last call whose URL contains "/" plus the command name. Last throws if no such
        /// call was made.
        /// </summary>
        private object Sent(string command) => _host.Backend.Calls.Last(x => x.Url.Contains($"/{command}")).Request;

        /// <summary>
        /// Returns a new parameter on each read, so a test cannot change one another test uses.
        /// </summary>
        private static ApartmentParameter Apartment1 => new() { IsActiveApartment = true, ApartmentId = "ap1", AssociationId = "as1", BuildingId = "b1" };

        [Fact]
        public async Task Tenants_ListApproveAndInvite()
        {
            // One pending tenant, so the approve and invite calls have someone to act on.
            _host.Backend.Answer("/GetTenants/", new PageableResponse<Tenant> { Content = new List<Tenant> { new() { UserId = "u7", ApplicationId = "app7", FirstName = "Ira", ApartmentStatus = ApartmentStatus.PENDING } } });
            _host.Backend.Answer("/ApproveUser/", new NotApprovedUserResponse());
            _host.Backend.Answer("/CheckUser", new CheckUserResponse { UserId = "u9" });
            _host.Backend.Answer("/InviteUser", new NotApprovedUserResponse());

            var tenants = Build<TenantsListViewModel>(Apartment1);
            await tenants.ReloadCommand.ExecuteAsync();
            // An approved owner may edit tenants.
            Assert.True(tenants.CanEditTenants);
            var ira = Assert.Single(tenants.ManagedItemsSource);
            // The approve command is not awaited here, so Until waits for the status to change to
            // approved.
            ira.ApproveCommand.Execute(null);
            await Until(() => ira.ApartmentStatus == ApartmentStatus.APPROVED);

            // The add command navigates, and Show records the AddTenantsViewModel it opens.
            await Run(tenants.AddTenantCommand);
            var invite = Shown<AddTenantsViewModel>();
            invite.Role = RoleInApartment.OWNER;
            invite.PhoneNumber = "671234567";
            await Run(invite.AddUserCommand);
            // Passes only if an InviteUser call was recorded with a request body.
            Assert.NotNull(Sent("InviteUser"));
        }
    }
}
