/*
 * Names the single tariff request, matching ITariffApiService.GetApartmentTariff.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum TarrifsApiCommand
    {
        GetApartmentTariff
    }
}
