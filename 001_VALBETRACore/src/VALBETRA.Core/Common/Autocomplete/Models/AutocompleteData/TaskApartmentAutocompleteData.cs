/*
 * Supplies apartment suggestions for tasks by calling GetApartments on the customer service admin
 * service with the association id from the parameter. Results are always mapped with the fixed
 * TaskApartment type, not with a type taken from the parameter. Init asks for page 0 of 20 with a
 * null query, and Search stores its text in the inherited Query and asks for page 0 of 20.
 * LoadMore repeats the stored Query with the caller's page and count. A failed call returns an
 * unsucceeded TryResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using MvvmCross;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class TaskApartmentAutocompleteData : AbstractAutocompleteData
    {
        private readonly TaskAutocompleteParameter _autocompleteParameter;

        private readonly ICustomerServiceAdminApiService _customerServiceAdminApiService = Mvx.IoCProvider.Resolve<ICustomerServiceAdminApiService>();

        public TaskApartmentAutocompleteData(TaskAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            // The argument order differs from the property apply searches: the association id
            // comes first, then the query, the page and the count.
            var apiResult = await _customerServiceAdminApiService.GetApartments(_autocompleteParameter.AssociationId, null, 0, 20);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, AutocompleteType.TaskApartment);
            return TryResult.Create(true, items);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            // Query comes from the last Search, so paging stays on the same filter text.
            var apiResult = await _customerServiceAdminApiService.GetApartments(_autocompleteParameter.AssociationId, Query, page, count);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, AutocompleteType.TaskApartment);
            return TryResult.Create(true, items);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            // Saved ahead of the request so that LoadMore keeps using this text.
            Query = query;

            var apiResult = await _customerServiceAdminApiService.GetApartments(_autocompleteParameter.AssociationId, query, 0, 20);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, AutocompleteType.TaskApartment);
            return TryResult.Create(true, items);
        }
    }
}
