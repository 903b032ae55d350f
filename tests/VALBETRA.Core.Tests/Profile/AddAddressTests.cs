using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.SearchAddress.API.Implementation;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.SearchAddress;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    [Collection(ProfileCollection.Name)]
    public class AddAddressTests
    {
        private static Task Open<TViewModel>(ProfileHost host, object parameter) where TViewModel : BaseViewModel =>
            host.Navigation.Navigate<TViewModel, ViewModelParameter>(new ViewModelParameter(parameter));

        [Fact]
        public async Task The_search_lists_the_app_associations_before_the_places_found_at_the_configured_address()
        {
            var host = ProfileHost.Start();
            // The places URL is built from this setting, which the StartsWith assertion below
            // checks.
            host.Settings[GoogleSearchApiService.GoogleApiUriKey] = "http://places.test/api";
            // Each answer matches any backend URL that contains its fragment.
            host.Answer("place/autocomplete/json", new { predictions = new[] { new { description = "Oak st 1, Kyiv" } } });
            host.Answer("UnstrictSearch", new { associations = new[] { new { associationId = "a1", associationName = "Oak house" } } });
            host.Answer("StrictSearch", new { associations = new object[0], buildingNumber = "1", buildingNumberPresent = true });

            await Open<GoogleAutocompleteViewModel>(host, new SearchAddressViewModelParameter { AddPropertyNavigationType = AddPropertyNavigationType.MyProperty });
            var search = await host.WaitShown<GoogleAutocompleteViewModel>();
            search.SearchQuery = "Oak";
            // One association from UnstrictSearch plus one place. Associations are expected to
            // come first.
            await host.Until(() => search.ManagedItemsSource.Count == 2);
            Assert.Equal("a1", search.ManagedItemsSource[0].Association.AssociationId);
            Assert.StartsWith("http://places.test/api/place/autocomplete/json?input=Oak", host.Calls.Single(x => x.Url.Contains("place")).Url);

            // Index 1 is the place. StrictSearch supplies the building number "1" and marks it
            // present, which makes the address valid.
            search.SelectionChangedCommand.Execute(search.ManagedItemsSource[1]);
            var request = await host.WaitShown<AddRequestWithAddressViewModel>();
            Assert.Equal(("Oak st 1, Kyiv", "1", true), (request.AddressText, request.BuildingNumber, request.IsValidAddress));
        }

        [Fact]
        public async Task A_request_needs_an_address_and_one_with_an_address_needs_the_building_number()
        {
            var host = ProfileHost.Start();
            host.Answer("AddRequestedAddress", 200);

            await Open<AddRequestViewModel>(host, new AddRequestViewModelParameter { AddPropertyNavigationType = AddPropertyNavigationType.MyProperty });
            var request = await host.WaitShown<AddRequestViewModel>();
            // A whitespace-only address sends no request, so only the second attempt reaches
            // AddRequestedAddress.
            request.AddressText = " ";
            await ((MvvmCross.Commands.IMvxAsyncCommand)request.AddApplyCommand).ExecuteAsync();
            request.AddressText = "Oak st 1";
            await ((MvvmCross.Commands.IMvxAsyncCommand)request.AddApplyCommand).ExecuteAsync();
            Assert.Single(host.Calls, x => x.Url.Contains("AddRequestedAddress"));

            // Without a building number the address starts out invalid, until the number is typed
            // in.
            await Open<AddRequestWithAddressViewModel>(host, new AddRequestWithAddressViewModelParameter { Address = "Oak st", BuildingNumberPresent = false });
            var withAddress = await host.WaitShown<AddRequestWithAddressViewModel>();
            Assert.False(withAddress.IsValidAddress);
            withAddress.BuildingNumber = "7";
            withAddress.ApartmentNumber = "3";
            await ((MvvmCross.Commands.IMvxAsyncCommand)withAddress.AddApplyCommand).ExecuteAsync();
            Assert.Equal(2, host.Calls.Count(x => x.Url.Contains("AddRequestedAddress")));
            // Exactly one message is told across both requests.
            Assert.Single(host.Told);
        }

        [Fact]
        public async Task A_link_opened_before_sign_in_is_kept_and_after_sign_in_shows_its_association()
        {
            var host = ProfileHost.Start();
            var signedIn = false;
            // The member name is used as it stands. signedIn is read on every call, so flipping it
            // below changes the answer.
            ProfileHost.Use<IAuthorizationService>((m, _) => m.Name == "get_IsAutorized" ? signedIn : Edge.Neutral(m.ReturnType));
            host.Answer("AssociationInfo/a1", new { associationId = "a1", associationName = "Oak house" });
            host.Answer("SearchApartments", new { content = new object[0] });
            var links = ProfileHost.Resolve<IHandleAddressFromDynamicLinkService>();

            // Before sign-in the link's association id is only stored and no screen is shown.
            links.HandleAddressDynamicLink("a1");
            Assert.Equal("a1", links.TempSavedAssociationId);
            Assert.Empty(host.Shown);

            signedIn = true;
            links.HandleAddressDynamicLink("a1");
            var found = await host.WaitShown<FoundAssociationFromDynamicLinkViewModel>();
            await host.Until(() => found.AssociationInfo?.AssociationName == "Oak house");
            Assert.Equal(AddPropertyNavigationType.DynamicLink, found.AddPropertyNavigationType);

            found.AgreeAssociationCommand.Execute(null);
            var apartments = await host.WaitShown<SelectApartmentViewModel>();
            Assert.Equal(AddPropertyNavigationType.DynamicLink, apartments.AddPropertyNavigationType);
        }

        [Fact]
        public async Task A_place_found_by_location_is_offered_with_its_building_number()
        {
            var host = ProfileHost.Start();
            // StrictSearch returns one association, so the selection screen lists a single item.
            host.Answer("StrictSearch", new { associations = new[] { new { associationId = "a1" } } });
            // The building number comes from the component typed "street_number", here "5".
            var place = new GeocodeResult
            {
                FormattedAddress = "Oak st 5",
                AddressComponents = new() { new AddressComponent { LongName = "5", Types = new() { "street_number" } } }
            };

            await Open<FoundAddressViewModel>(host, new FoundAddressViewModelParameter { GeocodeResult = place });
            var found = await host.WaitShown<FoundAddressViewModel>();
            Assert.Equal("Oak st 5", found.Address);
            found.AgreeAddressCommand.Execute(null);
            var associations = await host.WaitShown<SelectAssociationViewModel>();
            Assert.Single(associations.ItemsSource);
            // A result without components yields no building number.
            Assert.False(new GeocodeResult().TryGetBuildingNumber().OperationSucceeded);
        }
    }
}
