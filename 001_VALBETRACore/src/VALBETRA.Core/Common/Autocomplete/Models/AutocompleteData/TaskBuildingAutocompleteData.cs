/*
 * Supplies building suggestions for tasks from one unpaged GetBuildings call for the parameter's
 * association id, mapping each item with the TaskBuilding type. Init caches the mapped list in
 * _buildings, and Search filters that cache in memory, loading it through Init first while it is
 * still null. LoadMore never fetches anything.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class TaskBuildingAutocompleteData : AbstractAutocompleteData
    {
        private readonly TaskAutocompleteParameter _autocompleteParameter;
        /// <summary>
        /// Null until Init succeeds, and then filled with every building returned for the
        /// association.
        /// </summary>
        private List<AutocompleteItem> _buildings;

        private readonly ICustomerServiceAdminApiService _customerServiceAdminApiService =
            Mvx.IoCProvider.Resolve<ICustomerServiceAdminApiService>();

        public TaskBuildingAutocompleteData(TaskAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            var apiResult = await _customerServiceAdminApiService.GetBuildings(_autocompleteParameter.AssociationId);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            // The nested Building of each entry is mapped, so the list holds one item per returned
            // entry.
            var items = apiResult.Result.Buildings.Select(x =>
                AutocompleteMapperFactory.ToAutocompleteItem(x.Building, AutocompleteType.TaskBuilding)).ToList();

            _buildings = items;

            return TryResult.Create(true, items);
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            // All buildings come from Init, so every further page is an empty successful list.
            return Task.FromResult(TryResult.Create(true, new List<AutocompleteItem>()));
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            if (_buildings is null)
            {
                var initResult = await Init();
                if (!initResult.OperationSucceeded)
                {
                    return TryResult.Unsucceed<List<AutocompleteItem>>();
                }
            }

            // This is a case-insensitive substring match on Title; for example, the query "b"
            // keeps "Block B". Unlike the API-backed classes, Query is not stored here.
            var result = _buildings?.Where(x =>
                x.Title.ToUpper().Contains(query.ToUpper())).ToList();

            return TryResult.Create(true, result);
        }
    }
}
