/*
 * An apartment invite is handled only by reloading the apartments.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentInviteHandler : ApartmentsChangedHandler
    {
    }
}
