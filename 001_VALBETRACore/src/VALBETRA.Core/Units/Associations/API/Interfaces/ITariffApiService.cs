/*
 * Fetches one apartment's tariff with its services and total price.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.TariffInformation;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface ITariffApiService
    {
        Task<TryApiResult<Tariff>> GetApartmentTariff(string apartmentId);
    }
}
