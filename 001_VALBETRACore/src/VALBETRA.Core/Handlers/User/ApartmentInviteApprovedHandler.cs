/*
 * An accepted apartment invite just triggers the shared apartments reload.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentInviteApprovedHandler : ApartmentsChangedHandler
    {
    }
}
