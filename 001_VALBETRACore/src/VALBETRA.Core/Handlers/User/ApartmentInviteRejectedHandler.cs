/*
 * A rejected apartment invite reloads the apartments like its siblings.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentInviteRejectedHandler : ApartmentsChangedHandler
    {
    }
}
