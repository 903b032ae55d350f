/*
 * Names the nine counter requests; each member has an ICountersApiService method of the same name.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum CountersApiCommand
    {
        AcceptAdminRequest,

        AddCounter,

        DeleteCounter,

        EditCounter,

        GetCounterConsumption,

        GetCounterIndications,

        GetCounterWithInitialIndications,

        GetCounters,

        SetCounterIndications
    }
}
