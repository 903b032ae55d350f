/*
 * Checks how core models become autocomplete entries and how the autocomplete screen behaves from
 * start to finish. The first test converts an association in memory. The second starts a fresh
 * host before asking parameters for their data. The third drives the screen through ProfileHost: a
 * canned backend answer fills the list, a new query sends a second search, and a pick completes
 * the navigation task with the chosen item. All three join the Profile collection, so they do not
 * run alongside the other tests that replace the global container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    /// <summary>
    /// Joins the collection whose parallel runs are disabled, because ProfileHost.Start swaps the
    /// global Mvx.IoCProvider that these tests resolve from.
    /// </summary>
    [Collection(ProfileCollection.Name)]
    public class AutocompleteTests
    {
        [Fact]
        public void An_association_offers_its_garage_coops_or_else_its_streets_and_lists_skip_empty_entries()
        {
            var association = new Association
            {
                Id = "a1",
                Name = "Coop",
                Buildings = new List<Building> { new Building { Id = "b1", Number = "7", AssociationType = AssociationsType.GARAGE_COOP } },
                PrivateSectorStreets = new List<Street> { new Street { Id = "s1", Name = "Oak" }, null }
            };

            // The null association and the null street check that conversion skips null entries;
            // with GARAGE_COOP the association's buildings are expected as subitems.
            var garage = new List<Association> { association, null }.ToAutocompleteItems(AutocompleteType.Association, AssociationsType.GARAGE_COOP);
            // The same association asked for as a private sector coop is expected to offer its
            // streets instead of its buildings.
            var privateSector = association.ToAutocompleteItem(AutocompleteType.Association, AssociationsType.PRIVATE_SECTOR_COOP);

            // The nested Single asserts that exactly one association item survives and that it
            // holds exactly one building subitem.
            var coop = Assert.Single(Assert.Single(garage).Subitems);
            Assert.Equal(("b1", AutocompleteType.GarageCoopName), (coop.Id, coop.AutocompleteType));
            // Only the end of the title is checked, so the conversion may put any prefix before
            // the building number.
            Assert.EndsWith("7", coop.Title);
            var street = Assert.Single(privateSector.Subitems);
            Assert.Equal(("s1", "Oak", AutocompleteType.Street), (street.Id, street.Title, street.AutocompleteType));
        }

        [Fact]
        public void Transport_models_carry_the_transport_type_and_each_parameter_finds_its_data()
        {
            // A fresh container is set up first, so anything these conversions or parameters
            // resolve comes from the host's registrations.
            ProfileHost.Start();
            var model = new TransportModel { ModelId = "m1", Name = "A4" }.ToAutocompleteItem(AutocompleteType.TransportModel, TransportType.MOTORCYCLE);

            // The transport type passed to the conversion is expected back in Additional, here
            // MOTORCYCLE.
            Assert.Equal(TransportType.MOTORCYCLE, model.Additional);
            // Each parameter kind must map to its own data type: a brand-scoped transport
            // parameter to transport models, a task parameter to task buildings, and a plain city
            // parameter to cities.
            Assert.IsType<TransportModelAutocompleteData>(new TransportModelAutocompleteParameter("brand", TransportType.CAR).GetAutocompleteData());
            Assert.IsType<TaskBuildingAutocompleteData>(new TaskAutocompleteParameter("a1", AutocompleteType.TaskBuilding).GetAutocompleteData());
            Assert.IsType<CityAutocompleteData>(new AutocompleteParameter { AutocompleteType = AutocompleteType.City }.GetAutocompleteData());
        }

        [Fact]
        public async Task The_autocomplete_screen_lists_searches_and_hands_back_the_picked_element()
        {
            var host = ProfileHost.Start();
            // The server sends w before b, and the screen is expected to list them the other way
            // round; both names contain the later query, so this one answer serves the first load
            // and the search.
            host.Answer("SearchTransportColors", new { content = new[] { new { id = "w", name = "White 10", code = "#fff" }, new { id = "b", name = "White 9", code = "#000" } } });

            // This Navigate overload returns a task that completes with the screen's result when
            // it closes, so it is kept and awaited only after the pick.
            var picked = host.Navigation.Navigate<AutocompleteViewModel, ViewModelParameter, ViewModelResult>(new AutocompleteViewModelParameter
            {
                Parameter = new AutocompleteParameter { AutocompleteType = AutocompleteType.TransportColor }
            });
            var screen = await host.WaitShown<AutocompleteViewModel>();
            // Loading runs asynchronously, so the test polls until both answered items are in the
            // list.
            await host.Until(() => screen.ManagedItemsSource?.Count == 2);
            Assert.Equal(new[] { "b", "w" }, screen.ManagedItemsSource.Select(x => x.Id));

            screen.SearchQuery = "White 1";
            // Changing the query must send a second search request; only the number of matching
            // calls is checked, not their content.
            await host.Until(() => host.Calls.Count(x => x.Url.Contains("SearchTransportColors")) == 2);
            screen.SelectionChangedCommand.Execute(screen.ManagedItemsSource.First(x => x.Id == "w"));

            // The result comes back as a ViewModelResult and is deserialized to the picked item,
            // whose Additional is expected to carry the colour's code.
            var result = (await picked).Deserialize<AutocompletePOCO>();
            Assert.Equal(("w", "#fff"), (result.Id, (string)result.Additional));
        }
    }
}
