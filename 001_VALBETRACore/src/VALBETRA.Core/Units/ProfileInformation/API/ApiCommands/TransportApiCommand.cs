/*
 * Names the transport operations: delete, add-or-edit form, and searches of brands, colors and
 * models.
 */
namespace VALBETRA.Core.Units.ProfileInformation.API.ApiCommands
{
    public enum TransportApiCommand
    {
        DeleteTransport,

        GetAddEditTransport,

        SearchTransportBrands,

        SearchTransportColors,

        SearchTransportModels
    }
}
