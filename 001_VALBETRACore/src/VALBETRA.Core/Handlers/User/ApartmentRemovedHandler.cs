/*
 * A removed apartment reloads the list through ApartmentsChangedHandler unchanged.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentRemovedHandler : ApartmentsChangedHandler
    {
    }
}
