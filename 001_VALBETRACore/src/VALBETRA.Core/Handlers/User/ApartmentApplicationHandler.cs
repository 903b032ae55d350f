/*
 * A new apartment application: the apartments are reloaded, nothing more.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentApplicationHandler : ApartmentsChangedHandler
    {
    }
}
