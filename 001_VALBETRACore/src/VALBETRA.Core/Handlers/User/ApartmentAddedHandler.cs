/*
 * Reloads the user's apartments, with all behaviour taken from ApartmentsChangedHandler.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentAddedHandler : ApartmentsChangedHandler
    {
    }
}
